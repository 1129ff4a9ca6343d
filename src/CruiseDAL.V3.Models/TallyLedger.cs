/*
 * One ledger entry: a signed change to a tally population's TreeCount and KPI in one cutting unit,
 * with reason, initials and remarks. TreeCountEditViewModel appends entries and sums their
 * TreeCount to get the current count.
 */
namespace CruiseDAL.V3.Models
{
    public class TallyLedger
    {
        public string CruiseID { get; set; }
        public string TallyLedgerID { get; set; }
        public string CuttingUnitCode { get; set; }
        public string StratumCode { get; set; }
        public string SampleGroupCode { get; set; }
        public string SpeciesCode { get; set; }
        public string LiveDead { get; set; }
        public int TreeCount { get; set; }
        public int KPI { get; set; }
        public string Reason { get; set; }
        public string Initials { get; set; }
        public string Remarks { get; set; }
    }
}
