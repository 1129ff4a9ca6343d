using BelneRel.XF.Services;
using BelneRel.XF.Constants;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Extensions;
using BelneRel.XF.Controls;
using CommunityToolkit.Mvvm.Input;


namespace BelneRel.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LimitingDistanceView : InitializableContentPage
    {
    }
}
