/*
 * Loads one stratum of the current cruise by code and exposes flags for the kind of plot its
 * method uses.
 */
using BelneRel.XF.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CruiseDAL.V3.Models;
using Prism.Navigation;

namespace BelneRel.XF.ViewModels
{
    public partial class StratumInfoViewModel : ViewModelBase
    {
        private readonly Database _database;

        /// <summary>
        /// Changing Stratum also raises changes for the three flags, which are computed from its
        /// Method; a null stratum makes all three false.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsVariableRadiousPlot), nameof(IsFixedSizePlot), nameof(Is3PPNT))]
        private Stratum _stratum;

        public StratumInfoViewModel(Database database) => _database = database;

        public bool IsVariableRadiousPlot => Stratum?.Method is "PCM" or "PNT" or "P3P";

        public bool IsFixedSizePlot => Stratum?.Method is "FIX" or "F3P" or "FCM";

        public bool Is3PPNT => Stratum?.Method == "3PPNT";

        public override void Load(INavigationParameters parameters) => Stratum = _database.QueryFirst<Stratum>(
            "SELECT * FROM Stratum WHERE CruiseID = @cruiseID AND StratumCode = @code",
            new { cruiseID = CurrentCruiseID, code = parameters.GetValue<string>("StratumCode") });
    }
}
