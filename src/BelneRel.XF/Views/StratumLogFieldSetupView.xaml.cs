/*
 * Code-behind for an InitializableContentPage whose XAML is compiled at build time.
 */
using BelneRel.XF.Controls;
using Xamarin.Forms.Xaml;

namespace BelneRel.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StratumLogFieldSetupView : InitializableContentPage
    {
        public StratumLogFieldSetupView()
        {
            // Builds the controls declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
