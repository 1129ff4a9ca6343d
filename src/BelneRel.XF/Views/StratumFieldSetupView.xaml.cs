/*
 * Code-behind for a tabbed page whose layout is declared in XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelneRel.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StratumFieldSetupView : BelneRel.XF.Controls.InitializableTabbedPage
    {
        public StratumFieldSetupView()
        {
            // Creates the XAML-declared elements, which must exist before anything uses them.
            InitializeComponent();
        }
    }
}
