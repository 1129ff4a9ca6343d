/*
 * A stratum of a cruise, with a basal area factor and fixed plot size. Its Method is what
 * TreeCountEditViewModel reads to tell STR from 3P and S3P. ToString returns StratumCode.
 */
namespace CruiseDAL.V3.Models
{
    public class Stratum
    {
        public string CruiseID { get; set; }
        public string StratumCode { get; set; }
        public string Description { get; set; }
        public string Method { get; set; }
        public string YieldComponent { get; set; }
        public double BasalAreaFactor { get; set; }
        public double FixedPlotSize { get; set; }
        public int KZ3PPNT { get; set; }

        public override string ToString() => StratumCode;
    }
}
