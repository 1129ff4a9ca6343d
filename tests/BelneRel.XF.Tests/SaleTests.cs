using BelneRel.XF.Data;
using BelneRel.XF.ViewModels;
using BelneRel.XF.Views;
using CruiseDAL.V3.Models;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace BelneRel.XF.Tests
{
    public class SaleTests
    {
        private static void Tap(Element page, string text) => TestApp.Find<Button>(page, b => b.Text == text).SendClicked();

        private static string[] Items(Element page) => TestApp.FindAll<TextCell>(page).Select(c => c.Text).ToArray();

        private static int Count(string path, string sql) => new Database(path).QueryFirst<int>(sql);

        [Fact]
        public void Start_OpensSaleSelect()
        {
            using var app = new TestApp();
            Assert.IsType<SaleSelectView>(app.CurrentPage);
            Assert.Empty(Items(app.CurrentPage));
        }

        [Fact]
        public void CopyCruise_ReplacesExistingCopy()
        {
            using var app = new TestApp();
            var file = app.MakeCruiseFile();
            Database.CopyCruise(file, app.Database.Path, "c1");
            Database.CopyCruise(file, app.Database.Path, "c1");
            Assert.Equal(6, Count(app.Database.Path, "SELECT COUNT(*) FROM Tree WHERE CruiseID = 'c1'"));
            Assert.Equal(1, Count(app.Database.Path, "SELECT COUNT(*) FROM Cruise"));
            Assert.Equal(1, Count(app.Database.Path, "SELECT COUNT(*) FROM Sale"));
        }

        [Fact]
        public void Import_SelectedCruise_IsCopiedAndListed()
        {
            using var app = new TestApp();
            Tap(app.CurrentPage, "Import");
            var page = Assert.IsType<ImportView>(app.CurrentPage);
            app.PickPath = app.MakeCruiseFile();
            Tap(page, "Browse");
            Assert.Equal(app.PickPath, TestApp.Find<Entry>(page).Text);
            Assert.Equal(3, Items(page).Length);
            TestApp.FindAll<TextCell>(page).First(c => ((Cruise)c.BindingContext).CruiseID == "c3").OnTapped();
            Tap(page, "Import");
            Assert.Equal(new[] { "Cruise 1 Timber Sale imported" }, app.Messages);
            Assert.IsType<SaleSelectView>(app.CurrentPage);
            Assert.Equal(new[] { "102 Bear Ridge" }, Items(app.CurrentPage));
            TestApp.Find<TextCell>(app.CurrentPage).OnTapped();
            Assert.Equal(new[] { "1 Timber Sale" }, Items(Assert.IsType<CruiseSelectView>(app.CurrentPage)));
        }

        [Theory]
        [InlineData("not a database")]
        [InlineData("")]
        [InlineData(null)]
        public async Task Import_NotACruiseFile_ShowsMessageAndNoCruises(string content)
        {
            using var app = new TestApp();
            var vm = (ImportViewModel)(await app.GoAsync("Import")).BindingContext;
            app.PickPath = Path.Combine(app.DataDir, "bad.crz3");
            if (content != null)
            {
                File.WriteAllText(app.PickPath, content);
            }
            await vm.BrowseFileCommand.ExecuteAsync(null);
            Assert.Null(vm.Cruises);
            Assert.False(vm.IsWorking);
            Assert.EndsWith("is not a cruise file", Assert.Single(app.Messages));
            Assert.Equal(content != null, File.Exists(app.PickPath));
        }

        [Fact]
        public async Task Import_PickerCancelled_DoesNothing_CancelGoesBack()
        {
            using var app = new TestApp();
            var page = await app.GoAsync("Import");
            Tap(page, "Browse");
            Assert.Null(((ImportViewModel)page.BindingContext).ImportPath);
            Assert.Empty(app.Messages);
            Tap(page, "Cancel");
            Assert.IsType<SaleSelectView>(app.CurrentPage);
        }

        private static async Task<Page> OpenCruiseSelect(TestApp app)
        {
            var file = app.MakeCruiseFile();
            Database.CopyCruise(file, app.Database.Path, "c1");
            Database.CopyCruise(file, app.Database.Path, "c2");
            var page = await app.GoAsync("CruiseSelect", "SaleID=s1");
            TestApp.Find<ListView>(page).SelectedItem = ((CruiseSelectViewModel)page.BindingContext).Cruises[0];
            return page;
        }

        [Fact]
        public async Task CruiseSelect_Open_MakesCurrentAndShowsSale()
        {
            using var app = new TestApp();
            var page = await OpenCruiseSelect(app);
            Assert.Equal(new[] { "1 Timber Sale", "2 Recruise" }, Items(page));
            Tap(page, "Open");
            Assert.Equal("c1", Preferences.Get("SelectedCruiseID", (string)null));
            var sale = Assert.IsType<SaleView>(app.CurrentPage);
            Assert.Equal("Elk Creek", TestApp.Find<EntryCell>(sale, c => c.Label == "Sale Name").Text);
        }

        [Fact]
        public async Task CruiseSelect_Export_WritesNewFileThatImportsAgain()
        {
            using var app = new TestApp();
            var page = await OpenCruiseSelect(app);
            Tap(page, "Export");
            Tap(page, "Export");
            var path = Path.Combine(FileSystem.AppDataDirectory, "export", "101_1.crz3");
            Assert.Equal("Cruise exported to " + path, app.Messages.Last());
            Assert.Equal(1, Count(path, "SELECT COUNT(*) FROM Cruise"));
            var other = Path.Combine(app.DataDir, "other.crz3");
            Database.CopyCruise(path, other, "c1");
            Assert.Equal(6, Count(other, "SELECT COUNT(*) FROM Tree WHERE CruiseID = 'c1'"));
        }

        [Fact]
        public async Task CruiseSelect_Share_HandsExportedFileToShare()
        {
            using var app = new TestApp();
            Tap(await OpenCruiseSelect(app), "Share");
            Assert.True(File.Exists(Path.Combine(FileSystem.AppDataDirectory, "export", "101_1.crz3")));
            Assert.True(File.Exists(Path.Combine(FileSystem.AppDataDirectory, "share", "101_1.crz3")));
        }

        [Fact]
        public async Task CruiseSelect_Delete_RemovesCruiseRowsAndRefreshes()
        {
            using var app = new TestApp();
            var page = await OpenCruiseSelect(app);
            Tap(page, "Delete");
            Assert.Equal(new[] { "2 Recruise" }, Items(page));
            Assert.Null(((CruiseSelectViewModel)page.BindingContext).SelectedCruise);
            Assert.False(TestApp.Find<Button>(page, b => b.Text == "Open").IsEnabled);
            Assert.Equal(0, Count(app.Database.Path, "SELECT COUNT(*) FROM Tree WHERE CruiseID = 'c1'"));
            Assert.Equal(1, Count(app.Database.Path, "SELECT COUNT(*) FROM Cruise"));
        }

        [Fact]
        public async Task Sale_Remarks_SavedAsTypedAndShownAfterRestart()
        {
            using var app = new TestApp();
            app.ImportCruise();
            var page = await app.GoAsync("Sale");
            Assert.Equal("101", TestApp.Find<EntryCell>(page, c => c.Label == "Sale Number").Text);
            TestApp.Find<Entry>(page).Text = "Steep ground";
            Assert.Equal("Steep ground", app.Database.QueryFirst<string>("SELECT Remarks FROM Sale WHERE SaleID = 's1'"));
            var restarted = new App();
            await restarted.NavigationService.NavigateAsync("Sale");
            Assert.Equal("Steep ground", TestApp.Find<Entry>(((NavigationPage)restarted.MainPage).CurrentPage).Text);
        }
    }
}
