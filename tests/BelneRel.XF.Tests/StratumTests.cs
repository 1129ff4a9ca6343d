using BelneRel.XF.Controls;
using BelneRel.XF.ViewModels;
using BelneRel.XF.Views;
using CruiseDAL.V3.Models;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xunit;

namespace BelneRel.XF.Tests
{
    public class StratumTests
    {
        [Fact]
        public async Task StratumInfoShowsTheStratumAndItsBAF()
        {
            using var app = new TestApp();
            app.ImportCruise();
            var page = await app.GoAsync("StratumInfo", "StratumCode=01");
            Assert.Equal("Stratum 01", page.Title);
            var rows = TestApp.FindAll<LastChildWidthLayout>(page).ToList();
            Assert.Contains(rows, r => r.IsVisible && TestApp.FindAll<Label>(r).Select(l => l.Text).SequenceEqual(new[] { "BAF", "20" }));
            Assert.DoesNotContain(rows, r => r.IsVisible && TestApp.FindAll<Label>(r).First().Text == "FPS");
        }

        [Theory]
        [InlineData("PNT", true, false, false)]
        [InlineData("PCM", true, false, false)]
        [InlineData("P3P", true, false, false)]
        [InlineData("FIX", false, true, false)]
        [InlineData("F3P", false, true, false)]
        [InlineData("FCM", false, true, false)]
        [InlineData("3PPNT", false, false, true)]
        [InlineData("STR", false, false, false)]
        public async Task StratumInfoFlagsFollowTheMethodMaps(string method, bool variableRadius, bool fixedSize, bool threePPNT)
        {
            using var app = new TestApp();
            app.ImportCruise();
            app.Database.Execute("UPDATE Stratum SET Method = @method WHERE StratumCode = '01'", new { method });
            var vm = (StratumInfoViewModel)(await app.GoAsync("StratumInfo", "StratumCode=01")).BindingContext;
            Assert.Equal((variableRadius, fixedSize, threePPNT), (vm.IsVariableRadiousPlot, vm.IsFixedSizePlot, vm.Is3PPNT));
        }

        [Fact]
        public async Task FieldSetupsAreAddedMovedAndRemovedInStoredOrder()
        {
            using var app = new TestApp();
            app.ImportCruise();
            var page = (TabbedPage)await app.GoAsync("StratumFieldSetup", "StratumCode=01");
            var vm = (StratumFieldSetupViewModel)page.BindingContext;
            var trees = vm.TreeFieldSetupViewModel;
            Assert.Same(trees, page.Children[0].BindingContext);
            Assert.Same(vm.LogFieldSetupViewModel, page.Children[1].BindingContext);
            Assert.DoesNotContain("DBH", trees.AvalibleTreeFields);
            trees.AddTreeFieldCommand.Execute("DRC");
            trees.MoveUpCommand.Execute(trees.FieldSetups[2]);
            trees.RemoveTreeFieldCommand.Execute(trees.FieldSetups[0]);
            Assert.Equal(new[] { "DRC:1", "TotalHeight:2" }, Stored(app, "Tree"));
            Assert.Contains("DBH", trees.AvalibleTreeFields);
            vm.LogFieldSetupViewModel.AddLogFieldCommand.Execute("Length");
            vm.LogFieldSetupViewModel.MoveDownCommand.Execute(vm.LogFieldSetupViewModel.FieldSetups[0]);
            Assert.Equal(new[] { "Grade:1", "LogNumber:2", "Length:3" }, Stored(app, "Log"));
        }

        [Fact]
        public async Task FieldSetupsDoNotMovePastEitherEnd()
        {
            using var app = new TestApp();
            app.ImportCruise();
            var trees = ((StratumFieldSetupViewModel)(await app.GoAsync("StratumFieldSetup", "StratumCode=01")).BindingContext).TreeFieldSetupViewModel;
            trees.MoveUpCommand.Execute(trees.FieldSetups[0]);
            trees.MoveDownCommand.Execute(trees.FieldSetups[1]);
            Assert.Equal(new[] { "DBH:1", "TotalHeight:2" }, Stored(app, "Tree"));
        }

        [Fact]
        public async Task AuditRulesAreAddedEditedAndDeleted()
        {
            using var app = new TestApp();
            app.ImportCruise();
            var page = await app.GoAsync("TreeAuditRuleList");
            var vm = (TreeAuditRuleListViewModel)page.BindingContext;
            TestApp.Find<ValuePicker>(page).SelectedItem = vm.TreeFieldOptions.First(f => f.Field == "DRC");
            vm.NewTreeAuditRule.Max = 40;
            await vm.AddNewTreeAuditRuleCommand.ExecuteAsync(null);
            Assert.Equal(3, vm.TreeAuditRules.Count);
            Assert.Null(vm.NewTreeAuditRule.Field);
            Assert.Equal(40, app.Database.QueryFirst<double>("SELECT Max FROM TreeAuditRule WHERE Field = 'DRC'"));

            await vm.ShowEditTreeAuditRule.ExecuteAsync(vm.TreeAuditRules.First(r => r.TreeAuditRuleID == "r1"));
            var edit = (TreeAuditRuleEditViewModel)app.CurrentPage.BindingContext;
            TestApp.Find<Entry>(app.CurrentPage, e => e.Text == "28").Text = "30";
            await edit.SaveCommand.ExecuteAsync(null);
            Assert.Same(page, app.CurrentPage);
            Assert.Equal(30, vm.TreeAuditRules.First(r => r.TreeAuditRuleID == "r1").Max);

            vm.DeleteTreeAuditRuleCommand.Execute(vm.TreeAuditRules.First(r => r.TreeAuditRuleID == "r2"));
            Assert.Equal(new[] { "DBH", "DRC" }, app.Database.Query<string>("SELECT Field FROM TreeAuditRule ORDER BY Field"));
        }

        [Fact]
        public async Task AnAuditRuleNeedsAField()
        {
            using var app = new TestApp();
            app.ImportCruise();
            var vm = (TreeAuditRuleListViewModel)(await app.GoAsync("TreeAuditRuleList")).BindingContext;
            vm.NewTreeAuditRule.Min = 1;
            await vm.AddNewTreeAuditRuleCommand.ExecuteAsync(null);
            Assert.Single(app.Messages);
            Assert.Equal(2, app.Database.QueryFirst<long>("SELECT COUNT(*) FROM TreeAuditRule"));
        }

        private static string[] Stored(TestApp app, string kind) => app.Database
            .Query<TreeFieldSetup>($"SELECT * FROM {kind}FieldSetup WHERE CruiseID = 'c1' AND StratumCode = '01' ORDER BY FieldOrder")
            .Select(s => $"{s.Field}:{s.FieldOrder}").ToArray();
    }
}
