using BelneRel.XF.ViewModels;
using BelneRel.XF.Views;
using NatCruise.MVVM.ViewModels;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.DataGrid;
using Xunit;

namespace BelneRel.XF.Tests
{
    public class TreeTests
    {
        [Fact]
        public async Task PlotTreeListShowsTheUnitsPlotTreesWithAColumnPerField()
        {
            using var app = new TestApp();
            app.ImportCruise();
            var page = await app.GoAsync("PlotTreeList", "CuttingUnitCode=U1");
            var vm = (PlotTreeListViewModel)page.BindingContext;
            Assert.Equal("Unit U1 Trees", page.Title);
            Assert.Equal(new[] { "All", "1", "2", "3" }, vm.PlotFilterOptions);
            Assert.Equal(new[] { "t1", "t2", "t4", "t3", "t5" }, vm.Trees.Select(t => t.TreeID));
            Assert.Equal(new[] { "PlotNumber", "DBH", "TotalHeight" }, TestApp.Find<NGDataGrid>(page).Columns.Select(c => c.PropertyName));

            TestApp.Find<NGDataGrid>(page).SelectedItem = vm.Trees[0];
            TestApp.Find<Button>(page).SendClicked();
            var edit = (TreeEditViewModel)app.CurrentPage.BindingContext;
            Assert.IsType<TreeEditView>(app.CurrentPage);
            Assert.Equal(new[] { "DBH", "TotalHeight" }, edit.Fields.Select(f => f.Field));
            TestApp.Find<Entry>(app.CurrentPage, e => e.Text == "12").Text = "3";
            Assert.Equal(3, app.Database.QueryFirst<double>("SELECT DBH FROM Tree WHERE TreeID = 't1'"));
            Assert.Equal("DBH out of range", Assert.Single(edit.Errors).Message);
            TestApp.Find<TextCell>(app.CurrentPage).OnTapped();
            Assert.IsType<TreeErrorEditView>(app.CurrentPage);
        }

        [Theory]
        [InlineData("All", false, "t1 t2 t4 t3 t5")]
        [InlineData("1", false, "t1 t2 t4")]
        [InlineData("All", true, "t2 t5")]
        [InlineData("1", true, "t2")]
        [InlineData("2", true, "")]
        public async Task PlotTreeListFilters(string plot, bool onlyErrors, string expected)
        {
            using var app = new TestApp();
            app.ImportCruise();
            var vm = (PlotTreeListViewModel)(await app.GoAsync("PlotTreeList", "CuttingUnitCode=U1")).BindingContext;
            vm.PlotFilter = plot;
            vm.OnlyShowTreesWithErrorsOrWarnings = onlyErrors;
            Assert.Equal(expected, string.Join(" ", vm.Trees.Select(t => t.TreeID)));
        }

        [Fact]
        public async Task ASuppressedWarningLeavesTheErrorsOnlyList()
        {
            using var app = new TestApp();
            app.ImportCruise();
            var list = (PlotTreeListViewModel)(await app.GoAsync("PlotTreeList", "CuttingUnitCode=U1")).BindingContext;
            list.OnlyShowTreesWithErrorsOrWarnings = true;
            var page = await app.GoAsync("TreeErrorEdit", "TreeID=t5&TreeAuditRuleID=r1");
            var vm = (TreeErrorEditViewModel)page.BindingContext;
            Assert.Equal(("DBH out of range", "W", false), (vm.Message, vm.Level, vm.IsResolved));
            TestApp.Find<Switch>(page).IsToggled = true;
            TestApp.Find<Editor>(page).Text = "Broken top";
            TestApp.Find<Entry>(page).Text = "AB";
            TestApp.Find<Button>(page).SendClicked();
            Assert.IsNotType<TreeErrorEditView>(app.CurrentPage);
            Assert.Equal("AB", app.Database.QueryFirst<string>("SELECT Initials FROM TreeAuditResolution WHERE TreeID = 't5'"));
            Assert.Equal(new[] { "t2" }, list.Trees.Select(t => t.TreeID));
        }

        [Theory]
        [InlineData(true, "Broken top", "", false)]
        [InlineData(true, " ", "AB", false)]
        [InlineData(false, null, null, true)]
        public async Task SuppressingNeedsRemarksAndInitials(bool suppress, string remarks, string initials, bool saved)
        {
            using var app = new TestApp();
            app.ImportCruise();
            app.Database.Execute("INSERT INTO TreeAuditResolution VALUES ('c1', 't2', 'r1', 'old', 'XY')");
            var vm = (TreeErrorEditViewModel)(await app.GoAsync("TreeErrorEdit", "TreeID=t2&TreeAuditRuleID=r1")).BindingContext;
            (vm.IsResolved, vm.Resolution, vm.Initials) = (suppress, remarks, initials);
            await vm.SaveCommand.ExecuteAsync(null);
            Assert.Equal(saved, !app.Messages.Any());
            Assert.Equal(saved ? 0 : 1, app.Database.QueryFirst<long>("SELECT COUNT(*) FROM TreeAuditResolution"));
        }
    }
}
