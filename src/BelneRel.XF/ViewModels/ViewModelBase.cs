using CommunityToolkit.Mvvm.ComponentModel;
using Prism.Navigation;
using Xamarin.Essentials;

namespace BelneRel.XF.ViewModels
{
    public class ViewModelBase : ObservableObject
    {
        // the cruise the user opened last, kept on the device
        protected static string CurrentCruiseID => Preferences.Get("SelectedCruiseID", (string)null);

        public virtual void Load(INavigationParameters parameters)
        {
        }
    }
}
