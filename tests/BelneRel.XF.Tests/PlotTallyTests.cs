/*
 * Checks the plot and tally screens end to end through TestApp. It covers adding a 3PPNT plot,
 * saving plot fields as they are typed, tallying and untallying fixed-count buckets, and writing a
 * tree-count ledger entry that later totals include.
 */
namespace BelneRel.XF.Tests
{
    public class PlotTallyTests
    {
        // KZ 100: a KPI of 333 is always measured, of 0 always counted; no trees is an empty plot, no height nothing
        [Theory]
        [InlineData("10", "100", "333 M False 10")]
        [InlineData("1", "1", "0 C False 1")]
        [InlineData("0", "", "0  True 0")]
        [InlineData("5", "", null)]
        public async Task ThreePPNTPlot_MeasureCountOrEmpty_SavedThenBack(string treeCount, string height, string saved)
        {
            using var app = new TestApp("c1");
            await app.GoAsync("ThreePPNTPlot", "CuttingUnitCode=U1&StratumCode=03&PlotNumber=4");
            app.Set("Average Height", height, "Tree Count", treeCount);
            app.Tap("Add Plot");
            var plot = app.Database.QueryFirst<Plot_Stratum>("SELECT * FROM Plot_Stratum WHERE StratumCode = '03'");
            // The row is rendered as KPI, CountOrMeasure, IsEmpty and TreeCount. The empty plot
            // leaves CountOrMeasure blank, which gives the double space.
            Assert.Equal(saved, plot == null ? null : $"{plot.KPI} {plot.CountOrMeasure} {plot.IsEmpty} {plot.TreeCount}");
            // Only the rejected row, 5 trees with no height, saves nothing and stays on the 3PPNT
            // page. Every saved plot navigates away.
            Assert.Equal(saved == null, app.CurrentPage is ThreePPNTPlotView);
        }

        [Fact]
        public async Task PlotEdit_SlopeAspectRemarksSavedAsTheyChange()
        {
            using var app = new TestApp("c1");
            await app.GoAsync("PlotEdit", "CuttingUnitCode=U1&PlotNumber=1");
            // No save action follows, so each field must reach the Plot row as soon as it is set.
            app.Set("Slope", "25", "Aspect", "270", "Remarks", "steep");
            var plot = app.Database.QueryFirst<Plot>("SELECT * FROM Plot WHERE CuttingUnitCode = 'U1' AND PlotNumber = 1");
            Assert.Equal((25d, 270d, "steep"), (plot.Slope, plot.Aspect, plot.Remarks));
        }

        [Fact]
        public async Task FixCntTally_BucketsFromTheField_TallyAndUntally()
        {
            using var app = new TestApp("c1");
            var page = await app.GoAsync("FixCntTally", "CuttingUnitCode=U1&PlotNumber=3&StratumCode=04");
            // Buckets are the stack layouts that carry a tap recognizer, in page order. Child 1 of
            // each is its count label.
            var buckets = TestApp.FindAll<StackLayout>(page).Where(s => s.GestureRecognizers.Count > 0).ToList();
            void Tap(int i) => ((TapGestureRecognizer)buckets[i].GestureRecognizers[0]).SendTapped(buckets[i]);
            Tap(1);
            Tap(7);
            // With the switch on, later taps untally, so the last two taps take bucket 1 back
            // down.
            TestApp.Find<Switch>(page).IsToggled = true;
            Tap(1);
            Tap(1);
            // DF 2" to 10" by 2", WH 4" to 12" by 4"; DF 4" held tree t5, took one and lost two
            Assert.Equal("0 0 0 0 0 0 0 1", string.Join(" ", buckets.Select(b => ((Label)b.Children[1]).Text)));
            // Untallying also deletes trees, so the one tree tallied into bucket 7 is all that is
            // left on plot 3.
            Assert.Equal(1, app.Database.QueryFirst<long>("SELECT COUNT(*) FROM Tree WHERE PlotNumber = 3"));
        }

        [Fact]
        public async Task TreeCountEdit_LedgerEntryWrittenAndSummed()
        {
            using var app = new TestApp("c1");
            const string query = "CuttingUnitCode=U1&StratumCode=05&SampleGroupCode=SG1&SpeciesCode=DF&LiveDead=L";
            var page = await app.GoAsync("TreeCountEdit", query);
            app.Set("Tree Count (+/-)", "5", "KPI (+/-)", "7", "Initials", "AB");
            // The page shows the new total as the existing count plus the entered change while
            // typing.
            Assert.Contains(TestApp.FindAll<Label>(page), l => l.Text == "New Tree Count:5");
            TestApp.Find<Picker>(page).SelectedItem = "Miscount";
            app.Tap("Submit");
            var entry = app.Database.QueryFirst<TallyLedger>("SELECT * FROM TallyLedger");
            // The ledger entry keeps KPI 0 even though 7 was entered.
            Assert.Equal(("U1", 5, 0, "Miscount", "AB"), (entry.CuttingUnitCode, entry.TreeCount, entry.KPI, entry.Reason, entry.Initials));
            page = await app.GoAsync("TreeCountEdit", query);
            // Reopening the page builds a fresh view model whose population count includes the new
            // ledger entry, giving 5.
            Assert.Equal(5, ((TreeCountEditViewModel)page.BindingContext).TallyPopulation.TreeCount);
        }
    }
}
