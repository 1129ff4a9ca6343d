/*
 * One plot's values for one stratum, named by cruise, cutting unit, PlotNumber and StratumCode. It
 * holds whether the plot is empty for that stratum, plus KPI, random value, tree count, average
 * height and remarks.
 */
namespace CruiseDAL.V3.Models
{
    public class Plot_Stratum
    {
        public string CruiseID { get; set; }
        public string CuttingUnitCode { get; set; }
        public int PlotNumber { get; set; }
        public string StratumCode { get; set; }
        public bool IsEmpty { get; set; }
        public int KPI { get; set; }
        public int ThreePRandomValue { get; set; }
        public string CountOrMeasure { get; set; }
        public int TreeCount { get; set; }
        public double AverageHeight { get; set; }
        public string Remarks { get; set; }
    }
}
