using Xamarin.Forms.Xaml;

namespace BelneRel.XF.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LimitingDistanceView : BelneRel.XF.Controls.InitializableContentPage {
        public LimitingDistanceView() {
            InitializeComponent();
        }
    }
}
