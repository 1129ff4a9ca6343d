/*
 * Builds the app at startup. It opens the database file in the app data directory, creating it if
 * it is missing, and shows a navigation page as the main page. Both are handed to a navigation
 * service, which starts navigating to "SaleSelect" without waiting for it to finish.
 */
using BelneRel.XF.Data;
using BelneRel.XF.Services;
using BelneRel.XF.Views;
using System.IO;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelneRel.XF
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            Database = new Database(Path.Combine(FileSystem.AppDataDirectory, "BelneRel.crz3"));
            var navigationPage = new MyNavigationView();
            MainPage = navigationPage;
            NavigationService = new NavigationService(navigationPage, Database);
            _ = NavigationService.NavigateAsync("SaleSelect");
        }

        public Database Database { get; }

        public NavigationService NavigationService { get; }
    }
}
