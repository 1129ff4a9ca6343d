/*
 * Code-behind for a compiled XAML view that only loads its markup.
 */
using Xamarin.Forms.Xaml;

namespace BelneRel.XF.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImportView
    {
        public ImportView()
        {
            InitializeComponent();
        }
    }
}
