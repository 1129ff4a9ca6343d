// Stand-in for Xamarin.Essentials (the device): the file a picker returned.
namespace Xamarin.Essentials
{
    public class FileResult(string fullPath) : FileBase(fullPath);
}
