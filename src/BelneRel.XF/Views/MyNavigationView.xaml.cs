/*
 * Code-behind for a navigation page whose XAML is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace BelneRel.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyNavigationView : Xamarin.Forms.NavigationPage
    {
        public MyNavigationView()
        {
            // Builds the page from its markup.
            InitializeComponent();
        }
    }
}
