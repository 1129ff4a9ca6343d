using BelneRel.XF.ViewModels;
using CruiseDAL.V3.Models;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xunit;

namespace BelneRel.XF.Tests
{
    public class PlotTallyTests
    {
        [Theory]
        [InlineData("10", "100", 333, "M", false)]
        [InlineData("1", "1", 0, "C", false)]
        [InlineData("0", "", 0, null, true)]
        public async Task ThreePPNTPlot_MeasureCountOrEmpty_SavedThenBack(string treeCount, string height, int kpi, string countOrMeasure, bool isEmpty)
        {
            using var app = new TestApp();
            app.ImportCruise();
            var page = await app.GoAsync("ThreePPNTPlot", "CuttingUnitCode=U1&StratumCode=03&PlotNumber=4");
            var entries = TestApp.FindAll<Entry>(page).ToList();
            entries[0].Text = height;
            entries[1].Text = treeCount;
            TestApp.Find<Button>(page, b => b.Text == "Add Plot").SendClicked();
            var plot = app.Database.QueryFirst<Plot_Stratum>("SELECT * FROM Plot_Stratum WHERE CuttingUnitCode = 'U1' AND PlotNumber = 4 AND StratumCode = '03'");
            Assert.Equal((kpi, countOrMeasure, isEmpty, int.Parse(treeCount)), (plot.KPI, plot.CountOrMeasure, plot.IsEmpty, plot.TreeCount));
            Assert.NotSame(page, app.CurrentPage);
        }

        [Fact]
        public async Task ThreePPNTPlot_MissingHeight_MessageAndNothingSaved()
        {
            using var app = new TestApp();
            app.ImportCruise();
            var page = await app.GoAsync("ThreePPNTPlot", "CuttingUnitCode=U1&StratumCode=03&PlotNumber=4");
            TestApp.FindAll<Entry>(page).ElementAt(1).Text = "5";
            TestApp.Find<Button>(page, b => b.Text == "Add Plot").SendClicked();
            Assert.Single(app.Messages);
            Assert.Equal(0, app.Database.QueryFirst<int>("SELECT count(*) FROM Plot_Stratum WHERE StratumCode = '03'"));
        }

        [Fact]
        public async Task PlotEdit_SlopeAspectRemarksSavedAsTheyChange()
        {
            using var app = new TestApp();
            app.ImportCruise();
            var page = await app.GoAsync("PlotEdit", "CuttingUnitCode=U1&PlotNumber=1");
            var entries = TestApp.FindAll<Entry>(page).ToList();
            entries[0].Text = "25";
            entries[1].Text = "270";
            TestApp.Find<Editor>(page).Text = "steep";
            var plot = app.Database.QueryFirst<Plot>("SELECT * FROM Plot WHERE CruiseID = 'c1' AND CuttingUnitCode = 'U1' AND PlotNumber = 1");
            Assert.Equal((25d, 270d, "steep"), (plot.Slope, plot.Aspect, plot.Remarks));
        }

        [Fact]
        public async Task FixCntTally_BucketsFromField_TallyAndUntally()
        {
            using var app = new TestApp();
            app.ImportCruise();
            var page = await app.GoAsync("FixCntTally", "CuttingUnitCode=U1&PlotNumber=3&StratumCode=04");
            var buckets = TestApp.FindAll<StackLayout>(page).Where(s => s.GestureRecognizers.Count > 0).ToList();
            Assert.Equal(new[] { 2d, 4, 6, 8, 10, 4, 8, 12 }, buckets.Select(b => ((FixCntTallyBucket)b.BindingContext).Value));
            void Tap(int i) => ((TapGestureRecognizer)buckets[i].GestureRecognizers[0]).SendTapped(buckets[i]);
            string Count(int i) => ((Label)buckets[i].Children[1]).Text;
            Assert.Equal("1", Count(1));

            Tap(1);
            Tap(7);
            Assert.Equal(("2", "1"), (Count(1), Count(7)));
            Assert.Equal(2, app.Database.QueryFirst<int>("SELECT count(*) FROM Tree WHERE PlotNumber = 3 AND SpeciesCode = 'DF' AND DBH = 4"));
            Assert.Equal(3, app.Database.QueryFirst<int>("SELECT max(TreeNumber) FROM Tree WHERE CuttingUnitCode = 'U1' AND PlotNumber = 3"));

            TestApp.Find<Switch>(page).IsToggled = true;
            Tap(1);
            Tap(0);
            Assert.Equal(("1", "0"), (Count(1), Count(0)));
            Assert.Equal(1, app.Database.QueryFirst<int>("SELECT count(*) FROM Tree WHERE PlotNumber = 3 AND SpeciesCode = 'DF'"));
        }

        [Fact]
        public async Task TreeCountEdit_LedgerEntryWrittenAndSummed()
        {
            using var app = new TestApp();
            app.ImportCruise();
            const string query = "CuttingUnitCode=U1&StratumCode=05&SampleGroupCode=SG1&SpeciesCode=DF&LiveDead=L";
            var page = await app.GoAsync("TreeCountEdit", query);
            var entries = TestApp.FindAll<Entry>(page).ToList();
            entries[0].Text = "5";
            Assert.Contains(TestApp.FindAll<Label>(page), l => l.Text == "New Tree Count:5");
            TestApp.Find<Button>(page, b => b.Text == "Submit").SendClicked();
            Assert.Single(app.Messages);

            TestApp.Find<Picker>(page).SelectedItem = "Miscount";
            entries[1].Text = "7";
            entries[2].Text = "AB";
            TestApp.Find<Button>(page, b => b.Text == "Submit").SendClicked();
            var entry = app.Database.QueryFirst<TallyLedger>("SELECT * FROM TallyLedger");
            Assert.Equal(("U1", 5, 0, "Miscount", "AB"), (entry.CuttingUnitCode, entry.TreeCount, entry.KPI, entry.Reason, entry.Initials));
            Assert.NotSame(page, app.CurrentPage);

            page = await app.GoAsync("TreeCountEdit", query);
            Assert.Equal(5, ((TreeCountEditViewModel)page.BindingContext).TallyPopulation.TreeCount);
        }
    }
}
