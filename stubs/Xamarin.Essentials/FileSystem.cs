// Stand-in for Xamarin.Essentials (the device): the app data folder, the app's version and the device's name.
namespace Xamarin.Essentials;

public static class FileSystem
{
    // $BELNEREL_DATA, else BelneRel in the user's local data folder.
    public static string AppDataDirectory => Directory.CreateDirectory(Environment.GetEnvironmentVariable("BELNEREL_DATA") is { Length: > 0 } dir
        ? dir : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BelneRel")).FullName;
}

public static class AppInfo
{
    public static string VersionString => System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? "1.0";
}

public static class DeviceInfo
{
    public static string Name => Environment.MachineName;
}
