/*
 * Page that renders privacy policy HTML, held as a string resource, inside a web view.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelneRel.XF.Properties;

namespace BelneRel.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivacyPolicyView : ContentPage
    {
        public PrivacyPolicyView()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the named webView field.
            webView.Source = new HtmlWebViewSource { Html = BelneRel.XF.Properties.Resources.PrivacyPolicy };
        }
    }
}
