/*
 * Exposes the app version and device name for binding, plus a generated ShowPrivacyPolicyCommand
 * that navigates to "PrivacyPolicy" through the shared navigation service.
 */
using BelneRel.XF.Services;
using CommunityToolkit.Mvvm.Input;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BelneRel.XF.ViewModels
{
    public partial class AboutViewModel : ViewModelBase
    {
        private readonly NavigationService _navigation;

        public AboutViewModel(NavigationService navigation) => _navigation = navigation;

        public string Version => AppInfo.VersionString;

        public string DeviceName => DeviceInfo.Name;

        [RelayCommand]
        private Task ShowPrivacyPolicy() => _navigation.NavigateAsync("PrivacyPolicy");
    }
}
