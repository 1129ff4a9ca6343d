/*
 * Checks the limiting-distance calculator. It covers the page flow for one plot tree, the choice
 * of the stratum's BAF or FPS, the formula and the in/out decision across radius type, face or
 * center, slope and calculator version, and a blank status when input is missing.
 */
namespace BelneRel.XF.Tests
{
    public class LimitingDistanceTests
    {
        [Fact]
        public async Task PlotTree_InThenOut_NewCalculatorSet_ReportSavedToRemarksAndClipboard()
        {
            using var app = new TestApp("c1");
            Preferences.Set("UseNewLimitingDistanceCalculator", true);
            var page = await app.GoAsync("LimitingDistance", "CuttingUnitCode=U1&PlotNumber=1&StratumCode=01");
            // With DBH 12, slope 10% and slope distance 20 the tree is IN. Raising the slope
            // distance to 23 puts it beyond the 22.83 limiting distance, so the saved report says
            // OUT.
            app.Set("DBH", "12", "Slope (%)", "10", "Slope Distance", "20");
            Assert.Contains(TestApp.FindAll<Label>(page), l => l.Text == "Tree is IN" && l.IsVisible);
            app.Set("Slope Distance", "23", "Tree Number", "7");
            app.Tap("Save");
            app.Tap("Copy");
            var report = "Tree 7 OUT: St 01, DBH 12, Slope 10%, SD 23, LD 22.83 to Face, BAF 20";
            // The same report line goes to the plot's Remarks and to the clipboard.
            Assert.Equal(report, app.Database.QueryFirst<string>("SELECT Remarks FROM Plot WHERE CuttingUnitCode = 'U1' AND PlotNumber = 1"));
            Assert.Equal(report, await Clipboard.GetTextAsync());
        }

        [Theory]
        [InlineData("01", true, "Stratum 01 PNT: BAF 80")]
        [InlineData("02", false, "Stratum 02 FIX: FPS 20")]
        public async Task StratumMode_TakesTheBigBAFOrFPSOfTheStratum(string stratum, bool bigBAF, string summary)
        {
            using var app = new TestApp("c1");
            var vm = (LimitingDistanceViewModel)(await app.GoAsync("LimitingDistance", "CuttingUnitCode=U1&PlotNumber=1&StratumCode=" + stratum)).BindingContext;
            // Stratum 01 reports its big BAF, 80, when UseBigBAF is on. Stratum 02 is a fixed-plot
            // stratum and reports FPS 20 with the flag off.
            vm.UseBigBAF = bigBAF;
            Assert.Equal(summary, vm.StratumSettingsSummary);
        }

        // BAF or FPS 20, DBH 12
        [Theory]
        [InlineData(true, false, 0, false, 23.3349, 23.33, true)]
        [InlineData(true, true, 0, false, 22.84, 22.83, false)]
        [InlineData(false, false, 0, false, 26, 26.33, true)]
        [InlineData(true, false, 30, false, 24.5, 24.36, false)]
        [InlineData(true, false, 30, true, 24.36, 23.33, true)]
        public void Formula_VariableOrFixed_FaceOrCenter_OldOrNewOnSlope(bool variableRadius, bool toFace, double slope, bool newCalculator, double slopeDistance, double expected, bool isIn)
        {
            // Rows 1 and 2 show the face distance as 0.5 shorter than the center distance for DBH
            // 12 (23.33 against 22.83). At 30% slope the old calculator stretches the distance to
            // 24.36, so 24.5 is OUT. The new calculator keeps 23.33, yet 24.36 measured on the
            // slope is IN.
            var ld = LimitingDistanceViewModel.CalculateLimitingDistance(variableRadius, 20, 12, slope, toFace, newCalculator);
            Assert.Equal(expected, ld, 2);
            Assert.Equal(isIn, LimitingDistanceViewModel.IsTreeIn(ld, slopeDistance, slope, newCalculator));
        }

        [Theory]
        [InlineData(null, 12.0, "20")]
        [InlineData(20.0, null, "20")]
        [InlineData(20.0, 12.0, "")]
        public void MissingInput_NoStatus(double? baf, double? dbh, string slopeDistance)
        {
            // The view model is built without navigation or database, so only its own calculation
            // is exercised.
            var vm = new LimitingDistanceViewModel(null, null) { BAF = baf, DBH = dbh, SlopeDistanceStr = slopeDistance };
            Assert.Equal("", vm.TreeStatus);
            // With BAF or DBH missing the distance stays 0. With only the slope distance missing
            // the distance is still worked out (22.83), but no status is given.
            Assert.Equal(slopeDistance == "" ? 22.83 : 0, vm.LimitingDistance, 2);
        }
    }
}
