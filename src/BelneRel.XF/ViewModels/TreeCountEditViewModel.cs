/*
 * Records a correction to a tally population's tree count in one cutting unit. Load takes the
 * unit, stratum, sample group, species and LiveDead from the navigation parameters. It then reads
 * the stratum's method and the population, whose count is the sum of its TallyLedger rows for that
 * unit. Saving never overwrites that count: it appends one ledger row carrying the change, so the
 * next sum includes it, then navigates back.
 */
using BelneRel.XF.Data;
using BelneRel.XF.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CruiseDAL.V3.Models;
using Prism.Navigation;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BelneRel.XF.ViewModels
{
    public partial class TreeCountEditViewModel : ViewModelBase
    {
        private readonly NavigationService _navigationService;
        private readonly Database _database;
        /// <summary>
        /// Kept from Load because the saved ledger row needs the unit, and TallyPopulation does not
        /// carry it.
        /// </summary>
        private string _unit;

        [ObservableProperty, NotifyPropertyChangedFor(nameof(AdjustedTreeCount))] private TallyPopulation _tallyPopulation;
        [ObservableProperty, NotifyPropertyChangedFor(nameof(IsSTR), nameof(Is3P))] private string _cruiseMethod;
        [ObservableProperty, NotifyPropertyChangedFor(nameof(AdjustedTreeCount))] private int? _treeCountDelta;
        [ObservableProperty] private int? _kPIDelta;
        [ObservableProperty] private string _editReason;
        [ObservableProperty] private string _initials;
        [ObservableProperty] private string _remarks;

        public TreeCountEditViewModel(NavigationService navigationService, Database database)
        {
            _navigationService = navigationService;
            _database = database;
        }

        public bool IsSTR => CruiseMethod == "STR";

        public bool Is3P => CruiseMethod is "3P" or "S3P";

        /// <summary>
        /// The count after saving, where a null population or delta counts as 0; for example, 40
        /// tallied with a delta of -3 gives 37.
        /// </summary>
        public int AdjustedTreeCount => (TallyPopulation?.TreeCount ?? 0) + (TreeCountDelta ?? 0);

        public string[] EditReasonOptions { get; } = { "Sensor Malfunction", "Miscount", "Tree Count Audit", "Other" };

        /// <summary>
        /// Read once when the view model is built: the "Cruisers" preference is split on commas,
        /// trimmed, and blanks are dropped. So "AB, CD,," gives AB and CD, and no preference gives
        /// none.
        /// </summary>
        public string[] Cruisers { get; } = Preferences.Get("Cruisers", "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

        public override void Load(INavigationParameters parameters)
        {
            _unit = parameters.GetValue<string>("CuttingUnitCode");
            var args = new
            {
                cruiseID = CurrentCruiseID,
                unit = _unit,
                stratum = parameters.GetValue<string>("StratumCode"),
                sg = parameters.GetValue<string>("SampleGroupCode"),
                species = parameters.GetValue<string>("SpeciesCode"),
                liveDead = parameters.GetValue<string>("LiveDead"),
            };
            CruiseMethod = _database.QueryFirst<string>("SELECT Method FROM Stratum WHERE CruiseID = @cruiseID AND StratumCode = @stratum", args);
            // IS instead of = lets a null SpeciesCode or LiveDead match a null parameter, and
            // ifnull gives 0 when the unit has no ledger rows.
            TallyPopulation = _database.QueryFirst<TallyPopulation>("SELECT tp.*, sg.SamplingFrequency AS Frequency, sg.InsuranceFrequency, sg.KZ, "
                + "(SELECT ifnull(sum(tl.TreeCount), 0) FROM TallyLedger AS tl WHERE tl.CruiseID = tp.CruiseID AND tl.CuttingUnitCode = @unit AND tl.StratumCode = tp.StratumCode "
                + "AND tl.SampleGroupCode = tp.SampleGroupCode AND tl.SpeciesCode IS tp.SpeciesCode AND tl.LiveDead IS tp.LiveDead) AS TreeCount "
                + "FROM TallyPopulation AS tp JOIN SampleGroup AS sg USING (CruiseID, StratumCode, SampleGroupCode) "
                + "WHERE tp.CruiseID = @cruiseID AND tp.StratumCode = @stratum AND tp.SampleGroupCode = @sg AND tp.SpeciesCode IS @species AND tp.LiveDead IS @liveDead", args);
        }

        [RelayCommand]
        private async Task SaveTreeCountEditAsync()
        {
            // The delta must be non-zero, and a reason and initials must be given; Remarks may
            // stay empty.
            if (TreeCountDelta is null or 0 || string.IsNullOrEmpty(EditReason) || string.IsNullOrWhiteSpace(Initials))
            {
                await _navigationService.ShowMessageAsync("A tree count edit needs a tree count change, a reason and initials");
                return;
            }
            var p = TallyPopulation;
            // With no column list, the twelve values fill the table's columns by position, in the
            // same order as TallyLedger's properties.
            _database.Execute("INSERT INTO TallyLedger VALUES (@CruiseID, @id, @unit, @StratumCode, @SampleGroupCode, @SpeciesCode, @LiveDead, @delta, @kpi, @EditReason, @Initials, @Remarks)", new
            {
                p.CruiseID, id = Guid.NewGuid().ToString(), unit = _unit, p.StratumCode, p.SampleGroupCode, p.SpeciesCode, p.LiveDead,
                delta = TreeCountDelta, kpi = Is3P ? KPIDelta ?? 0 : 0, EditReason, Initials, Remarks,
            });
            await _navigationService.GoBackAsync();
        }

        [RelayCommand]
        private Task CancelAsync() => _navigationService.GoBackAsync();
    }
}
