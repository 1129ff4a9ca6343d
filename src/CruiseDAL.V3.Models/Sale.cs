/*
 * A sale with its number, name, region, forest and district. Only Remarks raises PropertyChanged,
 * and ToString shows SaleNumber, a space, then Name.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace CruiseDAL.V3.Models
{
    public partial class Sale : ObservableObject
    {
        public string SaleID { get; set; }
        public string SaleNumber { get; set; }
        public string Name { get; set; }
        public string Region { get; set; }
        public string Forest { get; set; }
        public string District { get; set; }

        [ObservableProperty]
        private string _remarks;

        public override string ToString() => $"{SaleNumber} {Name}";
    }
}
