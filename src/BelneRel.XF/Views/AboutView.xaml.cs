namespace BelneRel.XF.Views {
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class AboutView : global::Xamarin.Forms.ContentPage {
        
        public AboutView() {
            this.InitializeComponent();
        }
    }
}
