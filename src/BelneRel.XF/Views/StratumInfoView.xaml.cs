/*
 * Code-behind for a content page whose layout is declared in XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelneRel.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StratumInfoView : BelneRel.XF.Controls.InitializableContentPage
    {
        public StratumInfoView()
        {
            // Builds the page's XAML-declared content, which must exist before anything uses it.
            InitializeComponent();
        }
    }
}
