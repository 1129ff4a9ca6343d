/*
 * Code-behind for a XAML view whose markup is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace BelneRel.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThreePPNTPlotView
    {
        public ThreePPNTPlotView()
        {
            // Builds the XAML-declared controls, so it must run before any are used.
            InitializeComponent();
        }
    }
}
