// Stand-in for Xamarin.Essentials (the device): what to share.
namespace Xamarin.Essentials
{
    public class ShareFileRequest
    {
        public string Title { get; set; }
        public ShareFile File { get; set; }
    }
}
