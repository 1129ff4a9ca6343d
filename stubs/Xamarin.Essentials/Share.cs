// Stand-in for Xamarin.Essentials (the device): sharing a file copies it to share/ in the app data folder.
namespace Xamarin.Essentials
{
    public static class Share
    {
        public static Task RequestAsync(ShareFileRequest request)
        {
            var dir = Directory.CreateDirectory(Path.Combine(FileSystem.AppDataDirectory, "share")).FullName;
            File.Copy(request.File.FullPath, Path.Combine(dir, request.File.FileName), true);
            return Task.CompletedTask;
        }
    }
}
