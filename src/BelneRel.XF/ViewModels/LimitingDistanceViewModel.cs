/*
 * Computes a tree's limiting distance and IN/OUT status for a plot. The factors come either from a
 * stratum's method, or from a BAF (bar mode) or fixed plot size entered by hand. Every property
 * change other than the computed outputs reruns Calculate, so the results follow each input as it
 * is typed. Load picks the mode: with a plot from the navigation parameters it offers the unit's
 * plot strata and selects the plot's own stratum, otherwise it stays in bar mode. A finished
 * result can be appended to the plot's remarks or copied as a one-line report.
 */
using BelneRel.XF.Data;
using BelneRel.XF.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CruiseDAL.V3.Models;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BelneRel.XF.ViewModels
{
    public partial class LimitingDistanceViewModel : ViewModelBase
    {
        /// <summary>
        /// OnPropertyChanged skips changes to these computed properties, so Calculate setting them
        /// does not start Calculate again.
        /// </summary>
        private static readonly string[] Outputs = { nameof(LimitingDistance), nameof(TreeStatus), nameof(StratumSettingsSummary) };
        private readonly NavigationService _navigationService;
        private readonly Database _database;
        private string _factor;

        [ObservableProperty] private Plot_Stratum _plot;
        [ObservableProperty] private string _stratumSettingsSummary = "";
        [ObservableProperty] private string _mode = "bar";
        [ObservableProperty] private IReadOnlyList<Stratum> _stratumOptions = Array.Empty<Stratum>();
        [ObservableProperty] private Stratum _stratum;
        [ObservableProperty] private IReadOnlyList<SampleGroup> _bigBAFSampleGroupOptions = Array.Empty<SampleGroup>();
        [ObservableProperty] private bool _useBigBAF;
        [ObservableProperty] private SampleGroup _bigBAFSampleGroup;
        [ObservableProperty] private double? _fPS;
        [ObservableProperty] private double? _bAF;
        [ObservableProperty] private double? _dBH;
        [ObservableProperty] private double? _slopePCT = 0;
        [ObservableProperty] private string _slopeDistanceStr;
        [ObservableProperty] private string _measureToSelection = "Face";
        [ObservableProperty] private double _limitingDistance;
        [ObservableProperty] private string _treeStatus = "";
        [ObservableProperty] private int? _azimuth;
        [ObservableProperty] private int? _treeNumber;
        [ObservableProperty] private bool _useNewLimitingDistanceCalculator;
        [ObservableProperty] private bool _isInitilized;

        public LimitingDistanceViewModel(NavigationService navigationService, Database database)
        {
            _navigationService = navigationService;
            _database = database;
        }

        public string[] MeasureToOptions { get; } = { "Face", "Center" };

        /// <summary>
        /// 3PPNT counts as variable radius here, unlike in StratumInfoViewModel.
        /// </summary>
        public static bool IsVariableRadius(string method) => method is "PNT" or "PCM" or "P3P" or "3PPNT";

        public static double SlopeFactor(double slopePct) => Math.Sqrt(1 + slopePct * slopePct / 10000);

        // FSH 2409.12: the limiting distance shown (horizontal with the new calculator, on the slope with the old one)
        public static double CalculateLimitingDistance(bool variableRadius, double bafOrFps, double dbh, double slopePct, bool toFace, bool newCalculator)
        {
            // Example: BAF 20, DBH 12, measured to face: 12 × 8.696 / √20 = 23.33, minus 12 / 24 =
            // 0.5, gives 22.83. At 30% slope the old calculator multiplies by √1.09 = 1.044 to
            // give 23.84, while the new one keeps 22.83. For fixed plots the radius depends only
            // on the plot size, so FPS 20 gives 26.33 before the face correction.
            var ld = (variableRadius ? dbh * 8.696 / Math.Sqrt(bafOrFps) : Math.Sqrt(43560 / bafOrFps / Math.PI)) - (toFace ? dbh / 24 : 0);
            return newCalculator ? ld : ld * SlopeFactor(slopePct);
        }

        /// <summary>
        /// The new calculator turns the measured slope distance into horizontal distance before
        /// comparing; the old one compares slope distance with the slope-adjusted limit. Both sides
        /// are rounded to 2 places, so a distance equal to the limit in hundredths is IN.
        /// </summary>
        public static bool IsTreeIn(double limitingDistance, double slopeDistance, double slopePct, bool newCalculator)
            => Math.Round(newCalculator ? slopeDistance / SlopeFactor(slopePct) : slopeDistance, 2) <= Math.Round(limitingDistance, 2);

        public override void Load(INavigationParameters parameters)
        {
            // The setting is read afresh on each Load from a new AppSettings instance.
            UseNewLimitingDistanceCalculator = new AppSettings().UseNewLimitingDistanceCalculator;
            var args = new
            {
                cruiseID = CurrentCruiseID,
                unit = parameters.GetValue<string>("CuttingUnitCode"),
                plot = parameters.GetValue<int>("PlotNumber"),
                stratum = parameters.GetValue<string>("StratumCode"),
            };
            // Without a cutting unit parameter there is no plot; the mode below then becomes bar
            // and no strata are offered.
            Plot = args.unit == null ? null : _database.QueryFirst<Plot_Stratum>("SELECT ps.*, p.Remarks FROM Plot_Stratum AS ps JOIN Plot AS p USING (CruiseID, CuttingUnitCode, PlotNumber) "
                + "WHERE ps.CruiseID = @cruiseID AND ps.CuttingUnitCode = @unit AND ps.PlotNumber = @plot AND ps.StratumCode = @stratum", args);
            StratumOptions = Plot == null ? Array.Empty<Stratum>() : _database.Query<Stratum>("SELECT s.* FROM Stratum AS s JOIN CuttingUnit_Stratum AS cs USING (CruiseID, StratumCode) "
                + "WHERE s.CruiseID = @cruiseID AND cs.CuttingUnitCode = @unit AND s.Method IN ('PNT', 'PCM', 'P3P', '3PPNT', 'FIX', 'FCM', 'F3P', 'FIXCNT') ORDER BY s.StratumCode", args);
            // Falls back to the first offered stratum when the plot's own stratum is not among
            // them; setting Stratum runs OnStratumChanged.
            Stratum = StratumOptions.FirstOrDefault(s => s.StratumCode == Plot?.StratumCode) ?? StratumOptions.FirstOrDefault();
            Mode = Plot == null ? "bar" : "stratum";
        }

        partial void OnStratumChanged(Stratum value)
        {
            // Only sample groups with a positive BigBAF are offered, and a stratum change selects
            // the first of them and turns big BAF off.
            BigBAFSampleGroupOptions = value == null ? Array.Empty<SampleGroup>()
                : _database.Query<SampleGroup>("SELECT * FROM SampleGroup WHERE CruiseID = @CruiseID AND StratumCode = @StratumCode AND BigBAF > 0", value);
            BigBAFSampleGroup = BigBAFSampleGroupOptions.FirstOrDefault();
            UseBigBAF = false;
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (!Outputs.Contains(e.PropertyName))
            {
                Calculate();
            }
        }

        private void Calculate()
        {
            var fromStratum = Mode == "stratum";
            // Mode "bar" means variable radius with the entered BAF; any other mode value except
            // "stratum" means fixed radius with the entered FPS.
            var variableRadius = fromStratum ? IsVariableRadius(Stratum?.Method) : Mode == "bar";
            // In stratum mode the factor is the big-BAF group's BigBAF when that is on and a group
            // exists, otherwise the stratum's BasalAreaFactor, or FixedPlotSize for fixed-radius
            // methods. A null stratum is not variable radius, so it yields a null factor and empty
            // results.
            var factor = !fromStratum ? (variableRadius ? BAF : FPS)
                : variableRadius ? (UseBigBAF && BigBAFSampleGroup != null ? BigBAFSampleGroup.BigBAF : Stratum.BasalAreaFactor) : Stratum?.FixedPlotSize;
            _factor = FormattableString.Invariant($"{(variableRadius ? "BAF" : "FPS")} {factor}");
            StratumSettingsSummary = factor > 0 ? (fromStratum ? $"Stratum {Stratum.StratumCode} {Stratum.Method}: " : "") + _factor : "";
            // A null or non-positive factor, a missing or zero DBH, or a null slope gives 0, which
            // also blanks TreeStatus.
            LimitingDistance = factor > 0 && DBH > 0 && SlopePCT != null
                ? CalculateLimitingDistance(variableRadius, factor.Value, DBH.Value, SlopePCT.Value, MeasureToSelection == "Face", UseNewLimitingDistanceCalculator) : 0;
            // The slope distance is parsed with the invariant culture, so it must use a point as
            // its decimal separator; an unparsable or non-positive entry leaves the status empty.
            TreeStatus = LimitingDistance > 0 && double.TryParse(SlopeDistanceStr, NumberStyles.Float, CultureInfo.InvariantCulture, out var distance) && distance > 0
                ? (IsTreeIn(LimitingDistance, distance, SlopePCT.Value, UseNewLimitingDistanceCalculator) ? "IN" : "OUT") : "";
        }

        private string Report()
        {
            var stratum = Mode == "stratum" ? $" St {Stratum.StratumCode}," : "";
            var azimuth = Azimuth == null ? "" : $", Az {Azimuth}";
            // Example for tree 5 in stratum 01 at azimuth 90: "Tree 5 IN: St 01, DBH 12, Slope
            // 30%, SD 20, LD 22.83 to Face, BAF 20, Az 90", with numbers in invariant format.
            return FormattableString.Invariant($"Tree{(TreeNumber == null ? "" : $" {TreeNumber}")} {TreeStatus}:{stratum} DBH {DBH}, Slope {SlopePCT}%, SD {SlopeDistanceStr}, LD {LimitingDistance:f2} to {MeasureToSelection}, {_factor}{azimuth}");
        }

        [RelayCommand]
        private async Task SaveReportToPlotAsync()
        {
            if (Plot == null || TreeStatus == "")
            {
                return;
            }
            // Each report goes on its own line after any existing remarks, and the plot's copy is
            // updated too, so the next save appends after it.
            Plot.Remarks = string.IsNullOrEmpty(Plot.Remarks) ? Report() : Plot.Remarks + "\n" + Report();
            // Writes to the Plot table, keyed by the plot's cruise, unit and number, not to
            // Plot_Stratum.
            _database.Execute("UPDATE Plot SET Remarks = @Remarks WHERE CruiseID = @CruiseID AND CuttingUnitCode = @CuttingUnitCode AND PlotNumber = @PlotNumber", Plot);
            await _navigationService.ShowMessageAsync("Report saved to the plot's remarks");
        }

        [RelayCommand]
        private async Task CopyReportToClipboardAsync()
        {
            if (TreeStatus != "")
            {
                await Clipboard.SetTextAsync(Report());
                await _navigationService.ShowMessageAsync("Report copied to the clipboard");
            }
        }
    }
}
