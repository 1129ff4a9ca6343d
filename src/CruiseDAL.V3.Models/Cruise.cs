/*
 * A cruise linked to a sale by SaleID; ToString shows CruiseNumber, a space, then Purpose.
 */
namespace CruiseDAL.V3.Models
{
    public class Cruise
    {
        public string CruiseID { get; set; }
        public string SaleID { get; set; }
        public string CruiseNumber { get; set; }
        public string Purpose { get; set; }

        public override string ToString() => $"{CruiseNumber} {Purpose}";
    }
}
