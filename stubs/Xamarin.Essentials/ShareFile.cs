// Stand-in for Xamarin.Essentials (the device): a file to share.
namespace Xamarin.Essentials
{
    public class ShareFile(string fullPath) : FileBase(fullPath);
}
