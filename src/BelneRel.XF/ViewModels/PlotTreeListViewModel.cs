/*
 * Lists the plot trees of one cutting unit, filtered by plot number and optionally to trees with
 * unresolved errors, with the tree fields set up for the unit's strata as columns. Load sets the
 * unit, rebuilds the plot filter options and the fields, then loads trees. Changing either filter
 * reloads the trees, and choosing a tree opens its edit page.
 */
using BelneRel.XF.Data;
using BelneRel.XF.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CruiseDAL.V3.Models;
using Prism.Navigation;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BelneRel.XF.ViewModels
{
    public partial class PlotTreeListViewModel : ViewModelBase
    {
        private readonly NavigationService _navigationService;
        private readonly Database _database;
        private string _unitCode;

        [ObservableProperty]
        private string _title;

        [ObservableProperty]
        private List<string> _plotFilterOptions;

        [ObservableProperty]
        private string _plotFilter = "All";

        [ObservableProperty]
        private bool _onlyShowTreesWithErrorsOrWarnings;

        [ObservableProperty]
        private List<Tree> _trees;

        [ObservableProperty]
        private List<TreeFieldSetup> _treeFields;

        public PlotTreeListViewModel(NavigationService navigationService, Database database)
        {
            _navigationService = navigationService;
            _database = database;
        }

        private object Args => new { cruiseID = CurrentCruiseID, unit = _unitCode };

        public override void Load(INavigationParameters parameters)
        {
            _unitCode = parameters.GetValue<string>("CuttingUnitCode");
            Title = $"Unit {_unitCode} Trees";
            // The current filter is kept across loads when that plot still exists; otherwise it
            // resets to "All".
            var filter = PlotFilter;
            PlotFilterOptions = _database.Query<string>("SELECT PlotNumber FROM Plot WHERE CruiseID = @cruiseID AND CuttingUnitCode = @unit ORDER BY PlotNumber", Args).Prepend("All").ToList();
            PlotFilter = PlotFilterOptions.Contains(filter) ? filter : "All";
            // A field set up in several of the unit's strata appears once, at its lowest
            // FieldOrder: a field at order 3 in one stratum and 1 in another sorts as 1, with ties
            // broken by name.
            TreeFields = _database.Query<TreeFieldSetup>("SELECT Field, MIN(FieldOrder) AS FieldOrder FROM TreeFieldSetup WHERE CruiseID = @cruiseID AND StratumCode IN " +
                "(SELECT StratumCode FROM CuttingUnit_Stratum WHERE CruiseID = @cruiseID AND CuttingUnitCode = @unit) GROUP BY Field ORDER BY 2, 1", Args);
            // Called even though setting the filter may already have loaded trees, because the
            // setter raises no change when the filter stays the same.
            LoadTrees();
        }

        partial void OnPlotFilterChanged(string value) => LoadTrees();

        partial void OnOnlyShowTreesWithErrorsOrWarningsChanged(bool value) => LoadTrees();

        private void LoadTrees()
        {
            // A filter change before the first Load has no unit, so no query runs.
            if (_unitCode != null)
            {
                // "All" does not parse as a number and becomes null, which matches every plot;
                // trees without a plot number are left out in every case.
                Trees = _database.Query<Tree>("SELECT * FROM Tree WHERE CruiseID = @cruiseID AND CuttingUnitCode = @unit AND PlotNumber IS NOT NULL AND (@plot IS NULL OR PlotNumber = @plot) " +
                    "AND (NOT @errors OR TreeID IN (SELECT TreeID FROM TreeError WHERE NOT IsResolved)) ORDER BY PlotNumber, TreeNumber",
                    new { cruiseID = CurrentCruiseID, unit = _unitCode, plot = int.TryParse(PlotFilter, out var n) ? n : (int?)null, errors = OnlyShowTreesWithErrorsOrWarnings });
            }
        }

        [RelayCommand]
        private async Task EditTree(Tree tree)
        {
            if (tree != null)
            {
                await _navigationService.NavigateAsync("TreeEdit", new NavigationParameters { { "TreeID", tree.TreeID } });
            }
        }
    }
}
