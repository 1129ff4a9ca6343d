/*
 * A tabbed page that, when initialized with navigation parameters, passes them to Load on its
 * binding context if that is a ViewModelBase, and otherwise does nothing.
 */
using BelneRel.XF.ViewModels;
using Prism.Navigation;
using Xamarin.Forms;

namespace BelneRel.XF.Controls
{
    public class InitializableTabbedPage : TabbedPage
    {
        internal void Initialize(INavigationParameters parameters) => OnNavigatedTo(parameters);

        protected virtual void OnNavigatedTo(INavigationParameters parameters) => (BindingContext as ViewModelBase)?.Load(parameters);
    }
}
