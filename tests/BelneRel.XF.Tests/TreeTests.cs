/*
 * tests the plot tree list, tree edit and tree error edit pages on cruise c1, driving grid
 * selection, buttons, switches and labelled inputs, then checking the Tree and TreeAuditResolution
 * rows and the messages the app showed.
 */
using NatCruise.MVVM.ViewModels;
using Xamarin.Forms.DataGrid;

namespace BelneRel.XF.Tests
{
    public class TreeTests
    {
        [Fact]
        public async Task PlotTreeList_UnitsTreesWithAColumnPerField_Filtered()
        {
            using var app = new TestApp("c1");
            var page = await app.GoAsync("PlotTreeList", "CuttingUnitCode=U1");
            var vm = (PlotTreeListViewModel)page.BindingContext;
            // one column per set-up field after PlotNumber; unit U1 holds five trees.
            Assert.Equal(new[] { "PlotNumber", "DBH", "TotalHeight" }, TestApp.Find<NGDataGrid>(page).Columns.Select(c => c.PropertyName));
            Assert.Equal(5, vm.Trees.Count);
            (vm.PlotFilter, vm.OnlyShowTreesWithErrorsOrWarnings) = ("1", true);
            // plot 1 plus the errors-or-warnings filter narrows the list to t2.
            Assert.Equal("t2", Assert.Single(vm.Trees).TreeID);
        }

        [Fact]
        public async Task TreeEdit_FieldSavedAsItChanges_ErrorOpensErrorEdit()
        {
            using var app = new TestApp("c1");
            // adds TreeCount as a third field of stratum 01, so the edit page gets an input for
            // it.
            app.Database.Execute("INSERT INTO TreeFieldSetup VALUES ('c1', '01', 'TreeCount', 3)");
            var page = await app.GoAsync("PlotTreeList", "CuttingUnitCode=U1");
            TestApp.Find<NGDataGrid>(page).SelectedItem = ((PlotTreeListViewModel)page.BindingContext).Trees[0];
            TestApp.Find<Button>(page).SendClicked();
            app.Set("DBH", "3");
            // the value is written as soon as it is typed, with no save step.
            Assert.Equal(3, app.Database.QueryFirst<double>("SELECT DBH FROM Tree WHERE TreeID = 't1'"));
            // each rejected value gives one message and the stored DBH stays 3.
            app.Set("DBH", "3x", "TreeCount", "99999999999");
            Assert.Equal(new[] { "3x is not a valid DBH; it is not saved", "99999999999 is not a valid TreeCount; it is not saved" }, app.Messages);
            Assert.Equal(3, app.Database.QueryFirst<double>("SELECT DBH FROM Tree WHERE TreeID = 't1'"));
            TestApp.Find<TextCell>(app.CurrentPage).OnTapped();
            Assert.IsType<TreeErrorEditView>(app.CurrentPage);
        }

        [Fact]
        public async Task TreeErrorEdit_SuppressedWarningLeavesTheErrorsOnlyList()
        {
            using var app = new TestApp("c1");
            var list = (PlotTreeListViewModel)(await app.GoAsync("PlotTreeList", "CuttingUnitCode=U1")).BindingContext;
            // the same list view model is checked after saving, so t5 must drop out once its
            // warning is suppressed.
            list.OnlyShowTreesWithErrorsOrWarnings = true;
            var page = await app.GoAsync("TreeErrorEdit", "TreeID=t5&TreeAuditRuleID=r1");
            TestApp.Find<Switch>(page).IsToggled = true;
            app.Set("Remarks*", "Broken top", "Initials*", "AB");
            app.Tap("Save");
            Assert.Equal("t2", Assert.Single(list.Trees).TreeID);
        }

        [Theory]
        [InlineData(true, "Broken top", "", false)]
        [InlineData(true, " ", "AB", false)]
        [InlineData(false, null, null, true)]
        public async Task TreeErrorEdit_SuppressingNeedsRemarksAndInitials(bool suppress, string remarks, string initials, bool saved)
        {
            using var app = new TestApp("c1");
            // blank initials or whitespace remarks keep this row and show a message; clearing the
            // suppression deletes it with no message.
            app.Database.Execute("INSERT INTO TreeAuditResolution VALUES ('c1', 't2', 'r1', 'old', 'XY')");
            var vm = (TreeErrorEditViewModel)(await app.GoAsync("TreeErrorEdit", "TreeID=t2&TreeAuditRuleID=r1")).BindingContext;
            (vm.IsResolved, vm.Resolution, vm.Initials) = (suppress, remarks, initials);
            await vm.SaveCommand.ExecuteAsync(null);
            Assert.Equal(saved, !app.Messages.Any());
            Assert.Equal(saved ? new string[0] : new[] { "old" }, app.Database.Query<string>("SELECT Resolution FROM TreeAuditResolution"));
        }
    }
}
