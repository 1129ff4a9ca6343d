using BelneRel.XF.Views;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace BelneRel.XF.Tests
{
    public class AppScreenTests
    {
        private static readonly string[] Keys = { "UseNewLimitingDistanceCalculator", "SelectPrevNextTreeSkipsCountTrees", "EnableAnalitics", "EnableCrashReports" };

        [Fact]
        public async Task About_ShowsVersionAndDevice_OpensPrivacyPolicy()
        {
            using var app = new TestApp();
            var page = await app.GoAsync("About");
            var labels = TestApp.FindAll<Label>(page).Select(l => l.Text).ToList();
            Assert.Contains(AppInfo.VersionString, labels);
            Assert.Contains(DeviceInfo.Name, labels);
            TestApp.Find<Button>(page, b => b.Text == "Privacy Policy").SendClicked();
            var policy = Assert.IsType<PrivacyPolicyView>(app.CurrentPage);
            Assert.Contains("Privacy Policy", ((HtmlWebViewSource)TestApp.Find<WebView>(policy).Source).Html);
        }

        [Fact]
        public async Task Settings_Defaults_SwitchesOffSlidersHalf()
        {
            using var app = new TestApp();
            var page = await app.GoAsync("Settings");
            Assert.All(TestApp.FindAll<Switch>(page), s => Assert.False(s.IsToggled));
            Assert.All(TestApp.FindAll<Slider>(page), s => Assert.Equal(0.5, s.Value));
        }

        [Fact]
        public async Task Settings_Changes_WrittenToPreferencesAndReadBack()
        {
            using var app = new TestApp();
            var page = await app.GoAsync("Settings");
            foreach (var s in TestApp.FindAll<Switch>(page))
            {
                s.IsToggled = true;
            }
            TestApp.FindAll<Slider>(page).Last().Value = 0.3;
            Assert.All(Keys, k => Assert.True(Preferences.Get(k, false)));
            Assert.Equal(0.3, Preferences.Get("PlotTallyButtonTrayVerticalSize", 0.0));
            var again = await app.GoAsync("Settings");
            Assert.All(TestApp.FindAll<Switch>(again), s => Assert.True(s.IsToggled));
            Assert.Equal(new[] { 0.5, 0.3 }, TestApp.FindAll<Slider>(again).Select(s => s.Value));
        }

        [Theory]
        [InlineData(0.44, 0.4)]
        [InlineData(0.56, 0.6)]
        [InlineData(0.7, 0.7)]
        public async Task Settings_Slider_KeepsToSteps(double value, double stored)
        {
            using var app = new TestApp();
            TestApp.Find<Slider>(await app.GoAsync("Settings")).Value = value;
            Assert.Equal(stored, Preferences.Get("TallyButtonTrayVerticalSize", 0.0), 9);
        }

        [Fact]
        public async Task Settings_DatabaseUtilities_OpensSampleStateWithTwoTabs()
        {
            using var app = new TestApp();
            TestApp.Find<Button>(await app.GoAsync("Settings"), b => b.Text == "Database Utilities").SendClicked();
            Assert.Equal(2, Assert.IsType<SampleStateManagmentView>(app.CurrentPage).Children.Count);
        }
    }
}
