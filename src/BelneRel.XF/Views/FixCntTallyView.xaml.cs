/*
 * Code-behind page whose build-time-compiled XAML layout is loaded when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelneRel.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FixCntTallyView : Controls.InitializableContentPage
    {
        public FixCntTallyView()
        {
            // Named XAML elements stay null until this runs.
            InitializeComponent();
        }
    }
}
