// Stand-in for Xamarin.Essentials (the device): the app data folder: $BELNEREL_DATA, else BelneRel in the user's local data folder.
namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static string AppDataDirectory => Directory.CreateDirectory(Environment.GetEnvironmentVariable("BELNEREL_DATA") is { Length: > 0 } dir
            ? dir : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BelneRel")).FullName;
    }
}
