/*
 * Checks the sale and cruise screens. It covers the start page, copying a cruise between database
 * files, importing from a picked file, rejecting a file that is not a cruise, exporting, sharing,
 * deleting and opening a cruise, and saving sale remarks as typed.
 */
using BelneRel.XF.Data;
using System.IO;

namespace BelneRel.XF.Tests
{
    public class SaleTests
    {
        private static string[] Items(Element page) => TestApp.FindAll<TextCell>(page).Select(c => c.Text).ToArray();

        /// <summary>
        /// Opens any cruise file as a Database just to count its trees, so export results can be
        /// checked outside the app database.
        /// </summary>
        private static long Trees(string path) => new Database(path).QueryFirst<long>("SELECT COUNT(*) FROM Tree");

        [Fact]
        public void Start_OpensSaleSelect()
        {
            using var app = new TestApp();
            Assert.IsType<SaleSelectView>(app.CurrentPage);
        }

        [Fact]
        public void CopyCruise_BetweenFiles_ReplacesTheCopyThere()
        {
            using var app = new TestApp();
            Database.CopyCruise(app.CruiseFile, app.Database.Path, "c1");
            Database.CopyCruise(app.CruiseFile, app.Database.Path, "c1");
            // Copying c1 twice still gives 6 trees, so the second copy replaces the first rather
            // than adding to it.
            Assert.Equal(6, Trees(app.Database.Path));
        }

        [Fact]
        public void Import_SelectedCruise_IsCopiedAndItsSaleListed()
        {
            using var app = new TestApp();
            app.Tap("Import");
            // PickPath is the path the file picker returns. Browse lists that file's cruises, and
            // tapping the cell whose cruise is c3 selects it.
            app.PickPath = app.CruiseFile;
            app.Tap("Browse");
            TestApp.Find<TextCell>(app.CurrentPage, c => ((Cruise)c.BindingContext).CruiseID == "c3").OnTapped();
            app.Tap("Import");
            // After the import, the sale page lists only the sale of the imported cruise.
            Assert.Equal(new[] { "102 Bear Ridge" }, Items(app.CurrentPage));
        }

        [Theory]
        [InlineData("not a database")]
        [InlineData(null)]
        public async Task Import_NotACruiseFile_MessageAndNoCruises(string content)
        {
            using var app = new TestApp();
            await app.GoAsync("Import");
            app.PickPath = Path.Combine(app.DataDir, "bad.crz3");
            // With null content no file is written, so the picked path does not exist. Both cases
            // must give one message and an empty list.
            if (content != null)
            {
                File.WriteAllText(app.PickPath, content);
            }
            app.Tap("Browse");
            Assert.Empty(Items(app.CurrentPage));
            Assert.Single(app.Messages);
        }

        [Fact]
        public async Task CruiseSelect_ExportShareDeleteOpen()
        {
            using var app = new TestApp("c1", "c2");
            var page = await app.GoAsync("CruiseSelect", "SaleID=s1");
            var vm = (CruiseSelectViewModel)page.BindingContext;
            TestApp.Find<ListView>(page).SelectedItem = vm.Cruises[0];
            app.Tap("Export");
            app.Tap("Share");
            // Export names the file 101_1.crz3 under export in the data folder and reports that
            // path in its first message.
            var path = Path.Combine(app.DataDir, "export", "101_1.crz3");
            Assert.Equal("Cruise exported to " + path, app.Messages[0]);
            Assert.Equal(6, Trees(path));
            // Share copies the exported file into the share folder.
            Assert.True(File.Exists(Path.Combine(app.DataDir, "share", "101_1.crz3")));
            app.Tap("Delete");
            Assert.Equal(new[] { "2 Recruise" }, Items(page));
            // After c1 is deleted, only c2 is listed and the app database holds no trees, so its
            // trees left with it.
            Assert.Equal(0, Trees(app.Database.Path));
            TestApp.Find<ListView>(page).SelectedItem = vm.Cruises[0];
            app.Tap("Open");
            // Open stores the chosen cruise under SelectedCruiseID, the key that
            // ViewModelBase.CurrentCruiseID reads, and then shows the sale page.
            Assert.Equal("c2", Preferences.Get("SelectedCruiseID", ""));
            Assert.IsType<SaleView>(app.CurrentPage);
        }

        [Fact]
        public async Task Sale_RemarksSavedAsTyped()
        {
            using var app = new TestApp("c1");
            await app.GoAsync("Sale");
            app.Set("Remarks", "Steep ground");
            // Typing in Remarks must write the Sale row at once, with no save step.
            Assert.Equal("Steep ground", app.Database.QueryFirst<string>("SELECT Remarks FROM Sale WHERE SaleID = 's1'"));
        }
    }
}
