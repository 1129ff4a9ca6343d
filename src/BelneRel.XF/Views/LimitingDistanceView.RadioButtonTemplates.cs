/*
 * Builds the radio-button templates of the limiting-distance page from embedded XAML at run time.
 * LoadXamlPage finds the first manifest resource whose name ends with the given suffix and loads
 * its text into a new InitializableContentPage. Each template loader then takes a different part
 * of such a page: a named resource, the whole content, or a nested template class.
 */
using BelneRel.XF.Services;
using BelneRel.XF.Constants;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelneRel.XF.Controls;
using CommunityToolkit.Mvvm.Input;
using System.IO;
using System.Linq;


namespace BelneRel.XF.Views
{
    public partial class LimitingDistanceView : InitializableContentPage
    {
        private static ContentPage LoadXamlPage(string resourceSuffix)
        {
            var assembly = typeof(LimitingDistanceView).Assembly;
            // First throws if no resource name ends with the suffix.
            using var reader = new StreamReader(assembly.GetManifestResourceStream(assembly.GetManifestResourceNames().First(n => n.EndsWith(resourceSuffix))));
            return new InitializableContentPage().LoadFromXaml(reader.ReadToEnd());
        }

        /// <summary>
        /// Takes the ControlTemplate stored under the key radioButtonTemplate in the loaded page's
        /// resources and creates its content.
        /// </summary>
        private object LoadStModeRadioButtonTemplate() => ((ControlTemplate)LoadXamlPage(".Views.LimitingDistanceView.xaml").Resources["radioButtonTemplate"]).CreateContent();

        private object LoadFPSModeRadioButtonTemplate()
        {
            var page = LoadXamlPage(".Controls.LimitingDistanceView.xaml");
            var frame = page.Content;
            // Clearing Content detaches the frame from the throwaway page before the frame is
            // handed out.
            page.Content = null;
            return frame;
        }

        /// <summary>
        /// parentValues hands this page to the nested template before its data template is loaded.
        /// </summary>
        private object LoadBAFModeRadioButtonTemplate() => new BAFModeRadioButtonTemplate { parentValues = new object[] { this } }.LoadDataTemplate();

        private sealed partial class BAFModeRadioButtonTemplate
        {
            internal object[] parentValues;
        }
    }
}
