/*
 * Records a 3PPNT plot. From the entered tree count and average height it computes KPI, draws a
 * random value up to the stratum's KZ3PPNT, and marks the plot for measuring or counting. It then
 * writes the plot and its stratum record and goes back. Load only prepares the keys from the
 * navigation parameters; nothing is stored until AddPlotAsync runs.
 */
using BelneRel.XF.Data;
using BelneRel.XF.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CruiseDAL.V3.Models;
using Prism.Navigation;
using System;
using System.Threading.Tasks;

namespace BelneRel.XF.ViewModels
{
    public partial class ThreePPNTPlotViewModel : ViewModelBase
    {
        private readonly NavigationService _navigationService;
        private readonly Database _database;
        private readonly Random _random = new Random();

        [ObservableProperty] private Plot_Stratum _stratumPlot;
        [ObservableProperty] private double? _averageHeight;
        [ObservableProperty] private int? _treeCount;

        public ThreePPNTPlotViewModel(NavigationService navigationService, Database database)
        {
            _navigationService = navigationService;
            _database = database;
        }

        public double VolumeFactor => 0.333;

        public override void Load(INavigationParameters parameters) => StratumPlot = new Plot_Stratum
        {
            CruiseID = CurrentCruiseID,
            CuttingUnitCode = parameters.GetValue<string>("CuttingUnitCode"),
            StratumCode = parameters.GetValue<string>("StratumCode"),
            PlotNumber = parameters.GetValue<int>("PlotNumber"),
        };

        [RelayCommand]
        private async Task AddPlotAsync()
        {
            // A tree count is required; a positive count also needs a positive average height,
            // while a count of 0 is accepted without one.
            if (TreeCount == null || TreeCount > 0 && !(AverageHeight > 0))
            {
                await _navigationService.ShowMessageAsync("Enter the tree count and the average height");
                return;
            }
            var plot = StratumPlot;
            var kz = _database.QueryFirst<int>("SELECT KZ3PPNT FROM Stratum WHERE CruiseID = @CruiseID AND StratumCode = @StratumCode", plot);
            plot.TreeCount = TreeCount.Value;
            plot.AverageHeight = AverageHeight ?? 0;
            // Example: 10 trees at average height 60 gives 10 × 60 × 0.333 = 199.8, which rounds
            // to KPI 200.
            plot.KPI = (int)Math.Round(plot.TreeCount * plot.AverageHeight * VolumeFactor);
            // Draws from 1 through kz inclusive.
            plot.ThreePRandomValue = _random.Next(1, kz + 1);
            plot.IsEmpty = plot.TreeCount == 0;
            // An empty plot gets no count or measure mark. Otherwise the plot is measured when KPI
            // reaches the draw: KPI 200 against a draw of 150 gives "M", and against 250 gives
            // "C".
            plot.CountOrMeasure = plot.IsEmpty ? null : plot.KPI >= plot.ThreePRandomValue ? "M" : "C";
            // The Plot row is created only if missing, leaving an existing plot's other columns
            // alone; the stratum row below replaces any conflicting row.
            _database.Execute("INSERT OR IGNORE INTO Plot (CruiseID, CuttingUnitCode, PlotNumber) VALUES (@CruiseID, @CuttingUnitCode, @PlotNumber)", plot);
            _database.Execute("INSERT OR REPLACE INTO Plot_Stratum (CruiseID, CuttingUnitCode, PlotNumber, StratumCode, IsEmpty, KPI, ThreePRandomValue, CountOrMeasure, TreeCount, AverageHeight) "
                + "VALUES (@CruiseID, @CuttingUnitCode, @PlotNumber, @StratumCode, @IsEmpty, @KPI, @ThreePRandomValue, @CountOrMeasure, @TreeCount, @AverageHeight)", plot);
            await _navigationService.GoBackAsync();
        }

        [RelayCommand]
        private Task CancelAsync() => _navigationService.GoBackAsync();
    }
}
