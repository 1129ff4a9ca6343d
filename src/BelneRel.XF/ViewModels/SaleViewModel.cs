/*
 * Shows the sale that the current cruise belongs to, and saves its remarks whenever that sale
 * object raises a property change.
 */
using BelneRel.XF.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CruiseDAL.V3.Models;
using Prism.Navigation;
using System.ComponentModel;

namespace BelneRel.XF.ViewModels
{
    public partial class SaleViewModel : ViewModelBase
    {
        private readonly Database _database;

        [ObservableProperty]
        private Sale _sale;

        public SaleViewModel(Database database) => _database = database;

        public override void Load(INavigationParameters parameters)
            => Sale = _database.QueryFirst<Sale>("SELECT * FROM Sale WHERE SaleID = (SELECT SaleID FROM Cruise WHERE CruiseID = @cruiseID)",
                new { cruiseID = CurrentCruiseID });

        /// <summary>
        /// Moving the handler from the old sale to the new one means only the sale on screen writes
        /// to the database.
        /// </summary>
        partial void OnSaleChanged(Sale oldValue, Sale newValue)
        {
            if (oldValue != null)
            {
                oldValue.PropertyChanged -= SaveRemarks;
            }
            if (newValue != null)
            {
                newValue.PropertyChanged += SaveRemarks;
            }
        }

        private void SaveRemarks(object sender, PropertyChangedEventArgs e)
        {
            var sale = (Sale)sender;
            // Only Remarks is written, whichever property changed.
            _database.Execute("UPDATE Sale SET Remarks = @Remarks WHERE SaleID = @SaleID", new { sale.Remarks, sale.SaleID });
        }
    }
}
