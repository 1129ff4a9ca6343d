// Stand-in for Xamarin.Essentials (the device): the file picker's options.
namespace Xamarin.Essentials
{
    public class PickOptions
    {
        public string PickerTitle { get; set; }
    }
}
