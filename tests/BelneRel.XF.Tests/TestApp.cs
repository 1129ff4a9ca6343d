/*
 * each instance gets its own data folder, named by a GUID and exported through BELNEREL_DATA
 * before App is constructed; Dispose clears the variable and deletes the folder. Helpers navigate,
 * walk the logical tree to find controls, tap buttons and type into inputs. Tests run one at a
 * time because the variable, the static handlers and Preferences are shared by the whole process.
 */
global using BelneRel.XF.ViewModels;
global using BelneRel.XF.Views;
global using CruiseDAL.V3.Models;
global using System.Linq;
global using System.Threading.Tasks;
global using Xamarin.Essentials;
global using Xamarin.Forms;
global using Xunit;
using BelneRel.XF.Data;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.IO;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelneRel.XF.Tests
{
    // starts the app as the phone would, in a temporary app data folder, and answers its messages and file picker;
    // imports the given cruises of the test cruise file, the first one being the current cruise
    public sealed class TestApp : IDisposable
    {
        public TestApp(params string[] cruiseIDs)
        {
            DataDir = Path.Combine(Path.GetTempPath(), "belnerel-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("BELNEREL_DATA", DataDir);
            // every alert is recorded and answered with true, as if accepted.
            Page.AlertHandler = (page, title, message, accept, cancel) =>
            {
                Messages.Add(message);
                return Task.FromResult(true);
            };
            FilePicker.PickHandler = () => Task.FromResult(PickPath);
            App = new App();
            CruiseFile = Path.Combine(DataDir, "test.crz3");
            new Database(CruiseFile).Execute(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "TestCruise.sql")));
            foreach (var id in cruiseIDs)
            {
                Database.CopyCruise(CruiseFile, Database.Path, id);
            }
            // with no IDs this stores null as the selected cruise.
            Preferences.Set("SelectedCruiseID", cruiseIDs.FirstOrDefault());
        }

        public string DataDir { get; }

        public string CruiseFile { get; }

        public App App { get; }

        public List<string> Messages { get; } = new List<string>();

        public string PickPath { get; set; }

        public Page CurrentPage => ((NavigationPage)App.MainPage).CurrentPage;

        public Database Database => App.Database;

        public async Task<Page> GoAsync(string name, string query = "")
        {
            await App.NavigationService.NavigateAsync(name, new NavigationParameters(query));
            return CurrentPage;
        }

        /// <summary>
        /// buttons with null text are skipped; First throws when none matches.
        /// </summary>
        public void Tap(string text) => Find<Button>(CurrentPage, b => b.Text?.StartsWith(text) == true).SendClicked();

        // types each text into the entry or editor after the label of the text before it: Set("DBH", "12", "Slope (%)", "10")
        public void Set(params string[] labelsAndTexts)
        {
            // arguments go in label, text pairs; an odd count makes the last i + 1 index out of
            // range.
            for (var i = 0; i < labelsAndTexts.Length; i += 2)
            {
                var label = Find<Label>(CurrentPage, l => l.Text == labelsAndTexts[i]);
                var siblings = ((Layout<View>)label.Parent).Children;
                // the first input at or after the label's position among its layout siblings gets
                // the text.
                siblings.Skip(siblings.IndexOf(label)).OfType<InputView>().First().Text = labelsAndTexts[i + 1];
            }
        }

        /// <summary>
        /// depth-first, each child before its descendants; the root itself is not included.
        /// </summary>
        public static IEnumerable<T> FindAll<T>(Element root) => root.LogicalChildren.SelectMany(c => FindAll<Element>(c).Prepend(c)).OfType<T>();

        public static T Find<T>(Element root, Func<T, bool> predicate = null) => FindAll<T>(root).First(predicate ?? (_ => true));

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("BELNEREL_DATA", null);
            // an IOException while deleting is ignored, so cleanup does not fail the test.
            try
            {
                Directory.Delete(DataDir, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
