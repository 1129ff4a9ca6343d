/*
 * Drives the About and Settings screens through TestApp and checks what they show and what they
 * keep between visits.
 */
namespace BelneRel.XF.Tests
{
    public class AppScreenTests
    {
        [Fact]
        public async Task About_ShowsVersionAndDevice_OpensPrivacyPolicy()
        {
            using var app = new TestApp();
            // The About page must list the app version and the device name among its label texts.
            var labels = TestApp.FindAll<Label>(await app.GoAsync("About")).Select(l => l.Text).ToList();
            Assert.Contains(AppInfo.VersionString, labels);
            Assert.Contains(DeviceInfo.Name, labels);
            app.Tap("Privacy Policy");
            // Tapping Privacy Policy leaves a page on top whose web view holds the policy as HTML.
            Assert.Contains("Privacy Policy", ((HtmlWebViewSource)TestApp.Find<WebView>(app.CurrentPage).Source).Html);
        }

        [Fact]
        public async Task Settings_OffAndHalfByDefault_ChangesKeptInStepsOfATenth()
        {
            using var app = new TestApp();
            var page = await app.GoAsync("Settings");
            var switches = TestApp.FindAll<Switch>(page).ToList();
            Assert.All(switches, s => Assert.False(s.IsToggled));
            switches.ForEach(s => s.IsToggled = true);
            // 0.34 comes back as 0.3, so the value is kept in tenths. The first slider is left
            // untouched and shows its default of 0.5.
            TestApp.FindAll<Slider>(page).Last().Value = 0.34;
            // A second visit builds a new page, so the toggles and values it shows come from what
            // was kept, not from the old controls.
            page = await app.GoAsync("Settings");
            Assert.All(TestApp.FindAll<Switch>(page), s => Assert.True(s.IsToggled));
            Assert.Equal(new[] { 0.5, 0.3 }, TestApp.FindAll<Slider>(page).Select(s => s.Value));
        }

        [Fact]
        public async Task Settings_DatabaseUtilities_OpensSampleStateWithTwoTabs()
        {
            using var app = new TestApp();
            await app.GoAsync("Settings");
            app.Tap("Database Utilities");
            // The page opened from Database Utilities is tabbed and has exactly two tabs.
            Assert.Equal(2, ((SampleStateManagmentView)app.CurrentPage).Children.Count);
        }
    }
}
