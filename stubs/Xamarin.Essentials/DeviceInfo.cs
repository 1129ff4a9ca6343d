// Stand-in for Xamarin.Essentials (the device): the device's name is the machine's.
namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static string Name => Environment.MachineName;
    }
}
