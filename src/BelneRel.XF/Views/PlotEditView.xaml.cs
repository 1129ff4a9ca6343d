/*
 * Code-behind for a XAML-defined page that derives from InitializableContentPage.
 */
using BelneRel.XF.Controls;
using BelneRel.XF.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelneRel.XF.Views
{
    public partial class PlotEditView : InitializableContentPage
    {
        public PlotEditView()
        {
            // Loads the markup, so named elements stay null until this runs.
            this.InitializeComponent();
        }
    }
}
