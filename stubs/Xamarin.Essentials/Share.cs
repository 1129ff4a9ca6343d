// Stand-in for Xamarin.Essentials (the device): sharing a file copies it to share/ in the app data folder.
namespace Xamarin.Essentials;

public static class Share
{
    public static Task RequestAsync(ShareFileRequest request)
    {
        var dir = Directory.CreateDirectory(Path.Combine(FileSystem.AppDataDirectory, "share")).FullName;
        File.Copy(request.File.FullPath, Path.Combine(dir, Path.GetFileName(request.File.FullPath)), true);
        return Task.CompletedTask;
    }
}

public class ShareFileRequest
{
    public string Title { get; set; }
    public ShareFile File { get; set; }
}

public class FileBase(string fullPath)
{
    public string FullPath { get; } = fullPath;
}

public class ShareFile(string fullPath) : FileBase(fullPath);
