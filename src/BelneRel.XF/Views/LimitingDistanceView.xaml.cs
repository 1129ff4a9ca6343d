/*
 * A page that, on each navigation to it, takes its binding context as its view model and flags
 * that view model as initialized on the first visit before the base page handles navigation.
 */
using BelneRel.XF.Controls;
using BelneRel.XF.ViewModels;

using Prism.Navigation;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelneRel.XF.Views
{
    public partial class LimitingDistanceView : InitializableContentPage
    {
        private LimitingDistanceViewModel _vm;

        public LimitingDistanceView()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(INavigationParameters parameters)
        {
            // A binding context of another type makes this cast throw, and a null one passes the
            // cast but throws on the next line.
            _vm = (LimitingDistanceViewModel)this.BindingContext;
            if (!_vm.IsInitilized)
            {
                _vm.IsInitilized = true;
            }

            base.OnNavigatedTo(parameters);
        }
    }
}
