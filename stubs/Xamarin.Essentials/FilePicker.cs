// Stand-in for Xamarin.Essentials (the device): the file picker; the host answers through PickHandler with a path.
namespace Xamarin.Essentials;

public static class FilePicker
{
    public static Func<Task<string>> PickHandler { get; set; }

    public static async Task<FileResult> PickAsync() => PickHandler == null || await PickHandler() is not { Length: > 0 } path ? null : new FileResult(path);
}

public class FileResult(string fullPath) : FileBase(fullPath);
