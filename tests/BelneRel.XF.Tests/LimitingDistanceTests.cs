using BelneRel.XF.Services;
using BelneRel.XF.ViewModels;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace BelneRel.XF.Tests
{
    public class LimitingDistanceTests
    {
        private static Entry EntryBy(Page page, string label)
        {
            var heading = TestApp.Find<Label>(page, l => l.Text == label);
            var siblings = ((Layout<View>)heading.Parent).Children;
            return (Entry)siblings[siblings.IndexOf(heading) + 1];
        }

        private static bool Shows(Page page, string text) => TestApp.FindAll<Label>(page).Any(l => l.Text == text && l.IsVisible);

        [Fact]
        public async Task PlotTreeInAndOut_ReportSavedToRemarksAndClipboard()
        {
            using var app = new TestApp();
            app.ImportCruise();
            var page = await app.GoAsync("LimitingDistance", "CuttingUnitCode=U1&PlotNumber=1&StratumCode=01");
            Assert.True(Shows(page, "Stratum 01 PNT: BAF 20"));

            EntryBy(page, "DBH").Text = "12";
            EntryBy(page, "Slope (%)").Text = "10";
            EntryBy(page, "Slope Distance").Text = "20";
            Assert.True(Shows(page, "22.95"));
            Assert.True(Shows(page, "Tree is IN"));
            EntryBy(page, "Slope Distance").Text = "23";
            Assert.True(Shows(page, "Tree is OUT"));

            EntryBy(page, "Tree Number").Text = "7";
            TestApp.Find<Button>(page, b => b.Text.StartsWith("Save")).SendClicked();
            TestApp.Find<Button>(page, b => b.Text.StartsWith("Copy")).SendClicked();
            var report = "Tree 7 OUT: St 01, DBH 12, Slope 10%, SD 23, LD 22.95 to Face, BAF 20";
            Assert.Equal(report, app.Database.QueryFirst<string>("SELECT Remarks FROM Plot WHERE CruiseID = 'c1' AND CuttingUnitCode = 'U1' AND PlotNumber = 1"));
            Assert.Equal(report, await Clipboard.GetTextAsync());

            EntryBy(page, "DBH").Text = "";
            Assert.True(Shows(page, "0.00"));
            Assert.DoesNotContain(TestApp.FindAll<Label>(page), l => l.Text?.StartsWith("Tree is") == true && l.IsVisible);
        }

        [Fact]
        public async Task WithoutPlot_FpsAndBafOnly_NewCalculatorFromSetting()
        {
            using var app = new TestApp();
            app.ImportCruise();
            new AppSettings().UseNewLimitingDistanceCalculator = true;
            var page = await app.GoAsync("LimitingDistance");
            var vm = (LimitingDistanceViewModel)page.BindingContext;
            Assert.Equal("bar", vm.Mode);
            Assert.Empty(vm.StratumOptions);
            Assert.True(Shows(page, "Using New Limiting Distance Calculations"));
            Assert.False(TestApp.Find<Button>(page, b => b.Text.StartsWith("Save")).IsVisible);

            EntryBy(page, "Variable Radius Plot - BAF").Text = "20";
            vm.DBH = 12;
            vm.SlopePCT = 30;
            vm.SlopeDistanceStr = "23.8";
            Assert.Equal(22.83, vm.LimitingDistance, 2);
            Assert.Equal("IN", vm.TreeStatus);
        }

        [Fact]
        public async Task StratumMode_TakesBafBigBafOrFpsOfTheStratum()
        {
            using var app = new TestApp();
            app.ImportCruise();
            var vm = (LimitingDistanceViewModel)(await app.GoAsync("LimitingDistance", "CuttingUnitCode=U1&PlotNumber=1&StratumCode=02")).BindingContext;
            Assert.Equal(new[] { "01", "02", "03", "04" }, vm.StratumOptions.Select(s => s.StratumCode));
            Assert.Equal("Stratum 02 FIX: FPS 20", vm.StratumSettingsSummary);
            vm.Stratum = vm.StratumOptions[0];
            vm.UseBigBAF = true;
            Assert.Equal("Stratum 01 PNT: BAF 80", vm.StratumSettingsSummary);
        }

        [Theory]
        [InlineData(true, 20, 12, 0, false, false, 23.33)]
        [InlineData(true, 20, 12, 0, true, false, 22.83)]
        [InlineData(false, 20, 12, 0, false, false, 26.33)]
        [InlineData(false, 20, 12, 0, true, false, 25.83)]
        [InlineData(true, 20, 12, 30, false, false, 24.36)]
        [InlineData(true, 20, 12, 30, false, true, 23.33)]
        public void LimitingDistance_VariableOrFixed_FaceOrCenter_OldOrNewOnSlope(bool variableRadius, double factor, double dbh, double slope, bool toFace, bool newCalculator, double expected)
            => Assert.Equal(expected, LimitingDistanceViewModel.CalculateLimitingDistance(variableRadius, factor, dbh, slope, toFace, newCalculator), 2);

        [Theory]
        [InlineData(23.334, 23.3349, 0, false, true)]
        [InlineData(23.334, 23.336, 0, false, false)]
        [InlineData(24.36, 24.36, 30, false, true)]
        [InlineData(23.33, 24.36, 30, true, true)]
        [InlineData(23.33, 24.5, 30, true, false)]
        public void TreeIn_ComparesRoundedDistances(double limitingDistance, double slopeDistance, double slope, bool newCalculator, bool expected)
            => Assert.Equal(expected, LimitingDistanceViewModel.IsTreeIn(limitingDistance, slopeDistance, slope, newCalculator));

        [Theory]
        [InlineData("bar", null, 12.0, "20")]
        [InlineData("bar", 20.0, null, "20")]
        [InlineData("fps", null, 12.0, "20")]
        [InlineData("bar", 20.0, 12.0, "")]
        public void MissingInput_NoStatus(string mode, double? factor, double? dbh, string slopeDistance)
        {
            var vm = new LimitingDistanceViewModel(null, null) { Mode = mode, BAF = factor, FPS = factor, DBH = dbh, SlopeDistanceStr = slopeDistance };
            Assert.Equal("", vm.TreeStatus);
            Assert.Equal(slopeDistance == "" ? 22.83 : 0, vm.LimitingDistance, 2);
        }
    }
}
