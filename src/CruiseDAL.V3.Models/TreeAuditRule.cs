/*
 * A rule on one tree field of a cruise; Min and Max are each nullable, so either bound may be
 * absent.
 */
namespace CruiseDAL.V3.Models
{
    public class TreeAuditRule
    {
        public string CruiseID { get; set; }
        public string TreeAuditRuleID { get; set; }
        public string Field { get; set; }
        public double? Min { get; set; }
        public double? Max { get; set; }
        public string Description { get; set; }
    }
}
