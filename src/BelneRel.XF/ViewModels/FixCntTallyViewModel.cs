/*
 * Tallies trees on one plot for each fixed-count population of a stratum. Every population with a
 * FixCNTField gets a row of value buckets from Min to Max by Interval, and each bucket shows how
 * many plot trees hold that value in that field. Load builds the buckets from the Tree table.
 * ProcessTally then either inserts a tree with the bucket's value or, when untally is on, deletes
 * the latest such tree, and keeps the bucket's count in step.
 */
using BelneRel.XF.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CruiseDAL.V3.Models;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneRel.XF.ViewModels
{
    public partial class FixCntTallyViewModel : ViewModelBase
    {
        /// <summary>
        /// IS is used for SpeciesCode and LiveDead so that a null in the population matches trees
        /// whose column is null.
        /// </summary>
        private const string Where = "CruiseID = @CruiseID AND CuttingUnitCode = @unit AND PlotNumber = @plot AND StratumCode = @StratumCode "
            + "AND SampleGroupCode = @SampleGroupCode AND SpeciesCode IS @SpeciesCode AND LiveDead IS @LiveDead";
        private readonly Database _database;
        private string _unit;
        private int _plot;

        [ObservableProperty] private string _title;
        [ObservableProperty] private bool _isUntallyEnabled;
        [ObservableProperty] private IReadOnlyList<TallyPopulation> _tallyPopulations;

        public FixCntTallyViewModel(Database database) => _database = database;

        public override void Load(INavigationParameters parameters)
        {
            _unit = parameters.GetValue<string>("CuttingUnitCode");
            _plot = parameters.GetValue<int>("PlotNumber");
            var stratum = parameters.GetValue<string>("StratumCode");
            Title = $"Unit {_unit} Plot {_plot} Stratum {stratum}";
            var populations = _database.Query<TallyPopulation>("SELECT * FROM TallyPopulation WHERE CruiseID = @cruiseID AND StratumCode = @stratum AND FixCNTField IS NOT NULL",
                new { cruiseID = CurrentCruiseID, stratum });
            foreach (var p in populations)
            {
                var values = _database.Query<double>($"SELECT {p.FixCNTField} FROM Tree WHERE {Where}", Args(p, 0));
                // Example: Min 2, Max 20, Interval 2 gives floor(9 + 1e-9) + 1 = 10 buckets, 2
                // through 20; the tiny addend keeps a quotient that falls just short of a whole
                // number from losing the last bucket. An Interval of zero or less yields a single
                // bucket at Min.
                var count = p.Interval > 0 ? (int)Math.Floor((p.Max - p.Min) / p.Interval + 1e-9) + 1 : 1;
                // Bucket values are rounded to 6 places, and ProcessTally writes that same rounded
                // value, so counting with exact equality matches the trees tallied here.
                p.Buckets = Enumerable.Range(0, count).Select(i => Math.Round(p.Min + i * p.Interval, 6))
                    .Select(v => new FixCntTallyBucket { Population = p, Value = v, TreeCount = values.Count(x => x == v) }).ToList();
            }
            TallyPopulations = populations;
        }

        [RelayCommand]
        private void ProcessTally(FixCntTallyBucket bucket)
        {
            var p = bucket.Population;
            var args = Args(p, bucket.Value);
            if (IsUntallyEnabled)
            {
                // Deletes only the tree with the highest TreeNumber among those matching the
                // population and value; the count drops by what Execute returns, not by a fixed
                // one.
                bucket.TreeCount -= _database.Execute($"DELETE FROM Tree WHERE TreeID = (SELECT TreeID FROM Tree WHERE {Where} AND {p.FixCNTField} = @value ORDER BY TreeNumber DESC LIMIT 1)", args);
                return;
            }
            // TreeNumber continues from the highest number on the whole plot, across every stratum
            // and population, starting at 1 on an empty plot; each tree gets TreeCount 1 and the
            // GUID made by Args.
            _database.Execute("INSERT INTO Tree (CruiseID, TreeID, CuttingUnitCode, PlotNumber, StratumCode, SampleGroupCode, SpeciesCode, LiveDead, TreeNumber, TreeCount, "
                + $"{p.FixCNTField}) SELECT @CruiseID, @id, @unit, @plot, @StratumCode, @SampleGroupCode, @SpeciesCode, @LiveDead, ifnull(max(TreeNumber), 0) + 1, 1, @value "
                + "FROM Tree WHERE CruiseID = @CruiseID AND CuttingUnitCode = @unit AND PlotNumber = @plot", args);
            bucket.TreeCount++;
        }

        /// <summary>
        /// Builds fresh parameters on every call, so each insert gets its own TreeID.
        /// </summary>
        private object Args(TallyPopulation p, double value) => new
        {
            p.CruiseID, unit = _unit, plot = _plot, p.StratumCode, p.SampleGroupCode, p.SpeciesCode, p.LiveDead, value, id = Guid.NewGuid().ToString(),
        };
    }
}
