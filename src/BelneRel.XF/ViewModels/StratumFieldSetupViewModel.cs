/*
 * Shows one stratum of the current cruise together with its tree and log field setups. The two
 * child view models are built once with the same database, and on each Load they get the same
 * navigation parameters, from which each reads StratumCode.
 */
using BelneRel.XF.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CruiseDAL.V3.Models;
using Prism.Navigation;

namespace BelneRel.XF.ViewModels
{
    public partial class StratumFieldSetupViewModel : ViewModelBase
    {
        private readonly Database _database;

        [ObservableProperty]
        private Stratum _stratum;

        public StratumFieldSetupViewModel(Database database)
        {
            _database = database;
            TreeFieldSetupViewModel = new TreeFieldSetupViewModel(database);
            LogFieldSetupViewModel = new LogFieldSetupViewModel(database);
        }

        public TreeFieldSetupViewModel TreeFieldSetupViewModel { get; }

        public LogFieldSetupViewModel LogFieldSetupViewModel { get; }

        public override void Load(INavigationParameters parameters)
        {
            Stratum = _database.QueryFirst<Stratum>("SELECT * FROM Stratum WHERE CruiseID = @cruiseID AND StratumCode = @code",
                new { cruiseID = CurrentCruiseID, code = parameters.GetValue<string>("StratumCode") });
            TreeFieldSetupViewModel.Load(parameters);
            LogFieldSetupViewModel.Load(parameters);
        }
    }
}
