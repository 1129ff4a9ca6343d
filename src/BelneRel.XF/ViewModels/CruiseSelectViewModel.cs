/*
 * Lists one sale's cruises and acts on the selected one. Load reads the sale ID from the
 * navigation parameters and queries its cruises in number order. Opening stores the cruise ID in
 * Preferences, then navigates to "Sale". Export and share both write a file holding that cruise
 * alone, and delete removes the cruise's rows and reloads. Attributed methods become commands and
 * attributed fields become notifying properties.
 */
using BelneRel.XF.Data;
using BelneRel.XF.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CruiseDAL.V3.Models;
using Prism.Navigation;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BelneRel.XF.ViewModels
{
    public partial class CruiseSelectViewModel : ViewModelBase
    {
        private readonly NavigationService _navigation;
        private readonly Database _database;
        /// <summary>
        /// Kept from Load so that delete can reload the same sale and export can look up its sale
        /// number.
        /// </summary>
        private string _saleID;

        [ObservableProperty]
        private List<Cruise> _cruises;

        [ObservableProperty]
        private Cruise _selectedCruise;

        public CruiseSelectViewModel(NavigationService navigation, Database database)
        {
            _navigation = navigation;
            _database = database;
        }

        public override void Load(INavigationParameters parameters)
        {
            _saleID = parameters.GetValue<string>("SaleID");
            Cruises = _database.Query<Cruise>("SELECT * FROM Cruise WHERE SaleID = @_saleID ORDER BY CruiseNumber", new { _saleID });
            // The query returns new objects, so the old selection is found again by ID. A cruise
            // that is no longer listed, such as a deleted one, leaves nothing selected.
            SelectedCruise = Cruises.FirstOrDefault(c => c.CruiseID == SelectedCruise?.CruiseID);
        }

        [RelayCommand]
        private Task OpenSelectedCruise()
        {
            // Stored before navigating, so the ID is already in Preferences when the next page
            // loads.
            Preferences.Set("SelectedCruiseID", SelectedCruise.CruiseID);
            return _navigation.NavigateAsync("Sale");
        }

        [RelayCommand]
        private Task ExportSelectedCruise() => _navigation.ShowMessageAsync($"Cruise exported to {Export()}");

        [RelayCommand]
        private Task ShareSelectedCruise()
            => Share.RequestAsync(new ShareFileRequest { Title = $"Cruise {SelectedCruise}", File = new ShareFile(Export()) });

        [RelayCommand]
        private void DeleteSelectedCruise()
        {
            _database.DeleteCruise(SelectedCruise.CruiseID);
            // Reloading with the same sale ID refreshes both the list and the selection.
            Load(new NavigationParameters { { "SaleID", _saleID } });
        }

        private string Export()
        {
            // The file is named from the sale and cruise numbers: sale "1234", cruise 2 gives
            // export/1234_2.crz3. An earlier file with that name is deleted and rebuilt from a
            // fresh schema before the cruise is copied in.
            var saleNumber = _database.QueryFirst<string>("SELECT SaleNumber FROM Sale WHERE SaleID = @_saleID", new { _saleID });
            var path = Path.Combine(FileSystem.AppDataDirectory, "export", $"{saleNumber}_{SelectedCruise.CruiseNumber}.crz3");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.Delete(path);
            Database.Create(path);
            Database.CopyCruise(_database.Path, path, SelectedCruise.CruiseID);
            return path;
        }
    }
}
