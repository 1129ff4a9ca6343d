/*
 * tests the stratum info page, its view model's method flags, the tree and log field setup lists
 * and the tree audit rule list. Each test opens a TestApp on cruise c1, navigates by page name and
 * query, drives commands or controls, then reads back the rows they wrote. Stored reads the field
 * order saved for stratum 01, and TreeFields opens the field setup page and returns its tree list.
 */
using BelneRel.XF.Controls;

namespace BelneRel.XF.Tests
{
    public class StratumTests
    {
        /// <summary>
        /// kind prefixes the table name, so "Tree" reads TreeFieldSetup; rows come out in order as
        /// "Field:Order", e.g. "DBH:1 TotalHeight:2".
        /// </summary>
        private static string Stored(TestApp app, string kind) => string.Join(" ", app.Database
            .Query<string>($"SELECT Field || ':' || FieldOrder FROM {kind}FieldSetup WHERE StratumCode = '01' ORDER BY FieldOrder"));

        private static async Task<TreeFieldSetupViewModel> TreeFields(TestApp app)
            => ((StratumFieldSetupViewModel)(await app.GoAsync("StratumFieldSetup", "StratumCode=01")).BindingContext).TreeFieldSetupViewModel;

        [Fact]
        public async Task StratumInfo_ShowsTheStratumWithItsBAF()
        {
            using var app = new TestApp("c1");
            var page = await app.GoAsync("StratumInfo", "StratumCode=01");
            // only visible rows count, each as its labels joined by spaces, so labels "BAF" and
            // "20" read "BAF 20".
            var rows = TestApp.FindAll<LastChildWidthLayout>(page).Where(r => r.IsVisible)
                .Select(r => string.Join(" ", TestApp.FindAll<Label>(r).Select(l => l.Text))).ToList();
            Assert.Contains("BAF 20", rows);
            Assert.DoesNotContain(rows, r => r.StartsWith("FPS"));
        }

        [Theory]
        [InlineData("PNT", true, false, false)]
        [InlineData("FIX", false, true, false)]
        [InlineData("3PPNT", false, false, true)]
        [InlineData("STR", false, false, false)]
        public void StratumInfo_FlagsFollowTheMethodMaps(string method, bool variableRadius, bool fixedSize, bool threePPNT)
        {
            // null goes to the constructor and only Method is set; STR, in no map, clears all
            // three flags.
            var vm = new StratumInfoViewModel(null) { Stratum = new Stratum { Method = method } };
            Assert.Equal((variableRadius, fixedSize, threePPNT), (vm.IsVariableRadiousPlot, vm.IsFixedSizePlot, vm.Is3PPNT));
        }

        [Fact]
        public async Task FieldSetup_AddedMovedRemoved_OrderStored()
        {
            using var app = new TestApp("c1");
            var trees = await TreeFields(app);
            // from DBH, TotalHeight: DRC is appended at index 2 and moved up between them, then
            // DBH at index 0 is removed, leaving DRC:1 TotalHeight:2 and DBH available again.
            trees.AddTreeFieldCommand.Execute("DRC");
            trees.MoveUpCommand.Execute(trees.FieldSetups[2]);
            trees.RemoveTreeFieldCommand.Execute(trees.FieldSetups[0]);
            Assert.Equal("DRC:1 TotalHeight:2", Stored(app, "Tree"));
            Assert.Contains("DBH", trees.AvalibleTreeFields);
            var logs = ((StratumFieldSetupViewModel)app.CurrentPage.BindingContext).LogFieldSetupViewModel;
            logs.AddLogFieldCommand.Execute("Length");
            // the log fields start as LogNumber, Grade, so moving the first down after appending
            // Length swaps those two.
            logs.MoveDownCommand.Execute(logs.FieldSetups[0]);
            Assert.Equal("Grade:1 LogNumber:2 Length:3", Stored(app, "Log"));
        }

        [Fact]
        public async Task FieldSetup_NoMovePastEitherEnd()
        {
            using var app = new TestApp("c1");
            var trees = await TreeFields(app);
            // moving the first up or the last down is ignored, so the stored order stays as it
            // was.
            trees.MoveUpCommand.Execute(trees.FieldSetups[0]);
            trees.MoveDownCommand.Execute(trees.FieldSetups[1]);
            Assert.Equal("DBH:1 TotalHeight:2", Stored(app, "Tree"));
        }

        [Fact]
        public async Task AuditRules_AddedEditedDeleted()
        {
            using var app = new TestApp("c1");
            var page = await app.GoAsync("TreeAuditRuleList");
            var vm = (TreeAuditRuleListViewModel)page.BindingContext;
            TestApp.Find<ValuePicker>(page).SelectedItem = vm.TreeFieldOptions.First(f => f.Field == "DRC");
            vm.NewTreeAuditRule.Max = 40;
            await vm.AddNewTreeAuditRuleCommand.ExecuteAsync(null);
            // a successful add resets the new rule, so its field is null again.
            Assert.Null(vm.NewTreeAuditRule.Field);
            await vm.ShowEditTreeAuditRule.ExecuteAsync(vm.TreeAuditRules.First(r => r.Field == "DBH"));
            app.Set("Max", "30");
            app.Tap("Save");
            vm.DeleteTreeAuditRuleCommand.Execute(vm.TreeAuditRules.First(r => r.Field == "TotalHeight"));
            // the test cruise starts with DBH and TotalHeight rules; Max is stored as a real, so
            // 30 reads "30.0".
            Assert.Equal(new[] { "DBH 30.0", "DRC 40.0" }, app.Database.Query<string>("SELECT Field || ' ' || Max FROM TreeAuditRule ORDER BY Field"));
        }

        [Fact]
        public async Task AuditRule_NeedsAField()
        {
            using var app = new TestApp("c1");
            var vm = (TreeAuditRuleListViewModel)(await app.GoAsync("TreeAuditRuleList")).BindingContext;
            vm.NewTreeAuditRule.Min = 1;
            await vm.AddNewTreeAuditRuleCommand.ExecuteAsync(null);
            // without a field the add shows one message and writes nothing, so the two rules
            // remain.
            Assert.Single(app.Messages);
            Assert.Equal(2, app.Database.QueryFirst<long>("SELECT COUNT(*) FROM TreeAuditRule"));
        }
    }
}
