/*
 * Code-behind for a page whose layout comes from its compiled XAML markup.
 */
using BelneRel.XF.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelneRel.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SaleView : InitializableContentPage
    {
        public SaleView()
        {
            // Creates the elements declared in this page's XAML and attaches them to the page.
            InitializeComponent();
        }
    }
}
