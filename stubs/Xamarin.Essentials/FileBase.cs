// Stand-in for Xamarin.Essentials (the device): a file given to or by the device.
namespace Xamarin.Essentials
{
    public class FileBase(string fullPath)
    {
        public string FullPath { get; } = fullPath;
        public string FileName => Path.GetFileName(FullPath);
    }
}
