/*
 * Loads one plot of the current cruise by unit and number, and saves its slope, aspect and remarks
 * back to the Plot table whenever any property of the loaded plot changes.
 */
using BelneRel.XF.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CruiseDAL.V3.Models;
using Prism.Navigation;

namespace BelneRel.XF.ViewModels
{
    public partial class PlotEditViewModel : ViewModelBase
    {
        private readonly Database _database;

        [ObservableProperty] private Plot _plot;

        public PlotEditViewModel(Database database) => _database = database;

        public override void Load(INavigationParameters parameters)
        {
            Plot = _database.QueryFirst<Plot>("SELECT * FROM Plot WHERE CruiseID = @cruiseID AND CuttingUnitCode = @unit AND PlotNumber = @plot", new
            {
                cruiseID = CurrentCruiseID,
                unit = parameters.GetValue<string>("CuttingUnitCode"),
                plot = parameters.GetValue<int>("PlotNumber"),
            });
            if (Plot != null)
            {
                // The handler writes all three columns on each change, whichever property raised
                // it; when the query finds no plot, nothing is subscribed.
                Plot.PropertyChanged += (s, e) => _database.Execute("UPDATE Plot SET Slope = @Slope, Aspect = @Aspect, Remarks = @Remarks "
                    + "WHERE CruiseID = @CruiseID AND CuttingUnitCode = @CuttingUnitCode AND PlotNumber = @PlotNumber", s);
            }
        }
    }
}
