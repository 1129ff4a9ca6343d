using BelneRel.XF;
using BelneRel.XF.Data;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace BelneRel.XF.Tests
{
    // starts the app as the phone would, in a temporary app data folder, and answers its messages and file picker
    public sealed class TestApp : IDisposable
    {
        public TestApp()
        {
            DataDir = Path.Combine(Path.GetTempPath(), "belnerel-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("BELNEREL_DATA", DataDir);
            Page.AlertHandler = (page, title, message, accept, cancel) =>
            {
                Messages.Add(message);
                return Task.FromResult(Answer);
            };
            FilePicker.PickHandler = () => Task.FromResult(PickPath);
            App = new App();
        }

        public string DataDir { get; }

        public App App { get; }

        public List<string> Messages { get; } = new List<string>();

        public bool Answer { get; set; } = true;

        public string PickPath { get; set; }

        public Page CurrentPage => ((NavigationPage)App.MainPage).CurrentPage;

        public Database Database => App.Database;

        public string MakeCruiseFile(string name = "test.crz3")
        {
            var path = Path.Combine(DataDir, name);
            new Database(path).Execute(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "TestCruise.sql")));
            return path;
        }

        // imports cruise c1 (or another) of the test cruise file and makes it the current cruise
        public void ImportCruise(string cruiseID = "c1")
        {
            Database.CopyCruise(MakeCruiseFile(), Database.Path, cruiseID);
            Preferences.Set("SelectedCruiseID", cruiseID);
        }

        public async Task<Page> GoAsync(string name, string query = null)
        {
            await App.NavigationService.NavigateAsync(name, new NavigationParameters(query ?? ""));
            return CurrentPage;
        }

        public static IEnumerable<T> FindAll<T>(Element root) where T : Element
        {
            foreach (var child in root.LogicalChildren)
            {
                if (child is T match)
                {
                    yield return match;
                }
                foreach (var descendant in FindAll<T>(child))
                {
                    yield return descendant;
                }
            }
        }

        public static T Find<T>(Element root, Func<T, bool> predicate = null) where T : Element
            => FindAll<T>(root).First(predicate ?? (_ => true));

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("BELNEREL_DATA", null);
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
