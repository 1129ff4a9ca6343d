/*
 * A plot, identified by cruise, cutting unit and PlotNumber. Only Slope, Aspect and Remarks raise
 * PropertyChanged, through the toolkit's generated properties.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace CruiseDAL.V3.Models
{
    public partial class Plot : ObservableObject
    {
        public string CruiseID { get; set; }
        public string CuttingUnitCode { get; set; }
        public int PlotNumber { get; set; }

        [ObservableProperty]
        private double _slope;

        [ObservableProperty]
        private double _aspect;

        [ObservableProperty]
        private string _remarks;
    }
}
