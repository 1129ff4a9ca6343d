/*
 * Lets the user pick a cruise database file, lists the cruises it holds, and copies the chosen one
 * into the app's database. BrowseFile opens the picked file and reads its cruises ordered by sale
 * and cruise number. It shows a message when the file is missing or SQLite rejects it.
 * SelectCruise and ImportCruise then act on that path and selection.
 */
using BelneRel.XF.Data;
using BelneRel.XF.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CruiseDAL.V3.Models;
using Microsoft.Data.Sqlite;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BelneRel.XF.ViewModels
{
    public partial class ImportViewModel : ViewModelBase
    {
        private readonly NavigationService _navigation;
        private readonly Database _database;

        [ObservableProperty]
        private string _importPath;

        [ObservableProperty]
        private List<Cruise> _cruises;

        [ObservableProperty]
        private Cruise _selectedCruise;

        [ObservableProperty]
        private bool _isWorking;

        public ImportViewModel(NavigationService navigation, Database database)
        {
            _navigation = navigation;
            _database = database;
        }

        [RelayCommand]
        private async Task BrowseFile()
        {
            var file = await FilePicker.PickAsync();
            if (file == null)
            {
                return;
            }
            // A new file clears any earlier selection, so a cruise picked from the previous file
            // is not imported from the new path.
            var path = ImportPath = file.FullPath;
            SelectedCruise = null;
            IsWorking = true;
            try
            {
                // A missing file and a SqliteException both leave Cruises null, which is what the
                // message check below tests.
                Cruises = File.Exists(path) ? new Database(path).Query<Cruise>("SELECT c.* FROM Cruise c LEFT JOIN Sale s USING (SaleID) ORDER BY s.SaleNumber, c.CruiseNumber") : null;
            }
            catch (SqliteException)
            {
                Cruises = null;
            }
            IsWorking = false;
            if (Cruises == null)
            {
                await _navigation.ShowMessageAsync($"{path} is not a cruise file");
            }
        }

        [RelayCommand]
        private void SelectCruise(Cruise cruise) => SelectedCruise = cruise;

        [RelayCommand]
        private async Task ImportCruise()
        {
            // The copy reads from ImportPath, so it relies on BrowseFile having set both the path
            // and the selection.
            Database.CopyCruise(ImportPath, _database.Path, SelectedCruise.CruiseID);
            await _navigation.ShowMessageAsync($"Cruise {SelectedCruise} imported");
            await _navigation.GoBackAsync();
        }

        [RelayCommand]
        private Task Cancel() => _navigation.GoBackAsync();
    }
}
