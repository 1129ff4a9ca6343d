/*
 * Exposes the app and tally settings for binding, and opens the database utilities page.
 */
using BelneRel.XF.Services;
using CommunityToolkit.Mvvm.Input;
using System.Threading.Tasks;

namespace BelneRel.XF.ViewModels
{
    public partial class SettingsViewModel : ViewModelBase
    {
        private readonly NavigationService _navigation;

        public SettingsViewModel(NavigationService navigation) => _navigation = navigation;

        public AppSettings AppSettings { get; } = new AppSettings();

        public TallySettings TallySettings { get; } = new TallySettings();

        [RelayCommand]
        private Task ShowDatabaseUtilities() => _navigation.NavigateAsync("SampleStateManagment");
    }
}
