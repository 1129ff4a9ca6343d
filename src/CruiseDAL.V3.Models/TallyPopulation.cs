/*
 * A tally population is one combination of cruise, stratum, sample group, species and LiveDead.
 * TreeCountEditViewModel fills it from TallyPopulation and SampleGroup, taking SamplingFrequency
 * as Frequency, along with InsuranceFrequency and KZ. TreeCount is summed from TallyLedger for one
 * cutting unit.
 */
using System.Collections.Generic;

namespace CruiseDAL.V3.Models
{
    public class TallyPopulation
    {
        public string CruiseID { get; set; }
        public string StratumCode { get; set; }
        public string SampleGroupCode { get; set; }
        public string SpeciesCode { get; set; }
        public string LiveDead { get; set; }
        public string FixCNTField { get; set; }
        public double Min { get; set; }
        public double Max { get; set; }
        public double Interval { get; set; }
        public int TreeCount { get; set; }
        public int Frequency { get; set; }
        public int InsuranceFrequency { get; set; }
        public int KZ { get; set; }
        public IReadOnlyList<FixCntTallyBucket> Buckets { get; set; }
    }
}
