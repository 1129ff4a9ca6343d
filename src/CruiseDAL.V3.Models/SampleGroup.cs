/*
 * A sample group of one stratum in a cruise, with its sampling and insurance frequencies, KZ and
 * BigBAF; ToString returns only SampleGroupCode.
 */
namespace CruiseDAL.V3.Models
{
    public class SampleGroup
    {
        public string CruiseID { get; set; }
        public string StratumCode { get; set; }
        public string SampleGroupCode { get; set; }
        public int SamplingFrequency { get; set; }
        public int InsuranceFrequency { get; set; }
        public int KZ { get; set; }
        public double BigBAF { get; set; }

        public override string ToString() => SampleGroupCode;
    }
}
