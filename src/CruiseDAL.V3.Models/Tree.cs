/*
 * A tree in a cruise: where it was taken (cutting unit, stratum, sample group and an optional
 * PlotNumber), its species and LiveDead, TreeNumber, CountOrMeasure and TreeCount. It also holds
 * measurements (DBH, DRC, heights), Grade and Remarks. PlotNumber is nullable, so a tree can be
 * stored without a plot number.
 */
namespace CruiseDAL.V3.Models
{
    public class Tree
    {
        public string CruiseID { get; set; }
        public string TreeID { get; set; }
        public string CuttingUnitCode { get; set; }
        public int? PlotNumber { get; set; }
        public string StratumCode { get; set; }
        public string SampleGroupCode { get; set; }
        public string SpeciesCode { get; set; }
        public string LiveDead { get; set; }
        public int TreeNumber { get; set; }
        public string CountOrMeasure { get; set; }
        public int TreeCount { get; set; }
        public double DBH { get; set; }
        public double DRC { get; set; }
        public double TotalHeight { get; set; }
        public double MerchHeightPrimary { get; set; }
        public double UpperStemHeight { get; set; }
        public string Grade { get; set; }
        public string Remarks { get; set; }
    }
}
