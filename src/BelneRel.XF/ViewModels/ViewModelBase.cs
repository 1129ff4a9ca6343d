using CommunityToolkit.Mvvm.ComponentModel;
using Prism.Navigation;

namespace BelneRel.XF.ViewModels
{
    public class ViewModelBase : ObservableObject
    {
        public virtual void Load(INavigationParameters parameters)
        {
        }
    }
}
