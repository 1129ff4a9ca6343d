/*
 * A log field chosen for one stratum of a cruise, with its FieldOrder position.
 */
namespace CruiseDAL.V3.Models
{
    public class LogFieldSetup
    {
        public string CruiseID { get; set; }
        public string StratumCode { get; set; }
        public string Field { get; set; }
        public int FieldOrder { get; set; }
    }
}
