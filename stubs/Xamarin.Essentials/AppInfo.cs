// Stand-in for Xamarin.Essentials (the device): the app's version is the entry assembly's.
namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        public static string VersionString => System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? "1.0";
    }
}
