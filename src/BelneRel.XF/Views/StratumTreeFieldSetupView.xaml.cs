/*
 * Code-behind for a build-time-compiled XAML page whose constructor only loads its markup.
 */
using CruiseDAL.V3.Models;
using BelneRel.XF.Constants;
using BelneRel.XF.Controls;
using BelneRel.XF.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.DataGrid;

namespace BelneRel.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StratumTreeFieldSetupView : InitializableContentPage
    {
        public StratumTreeFieldSetupView()
        {
            // Builds the controls declared in XAML, so it must run before any code touches named
            // elements.
            InitializeComponent();
        }
    }
}
