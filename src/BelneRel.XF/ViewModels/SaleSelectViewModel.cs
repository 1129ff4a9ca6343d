/*
 * Lists every sale by sale number, then navigates either to the cruise list of a chosen sale,
 * passing its SaleID, or to the import page.
 */
using BelneRel.XF.Data;
using BelneRel.XF.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CruiseDAL.V3.Models;
using Prism.Navigation;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BelneRel.XF.ViewModels
{
    public partial class SaleSelectViewModel : ViewModelBase
    {
        private readonly NavigationService _navigation;
        private readonly Database _database;

        [ObservableProperty]
        private List<Sale> _sales;

        public SaleSelectViewModel(NavigationService navigation, Database database)
        {
            _navigation = navigation;
            _database = database;
        }

        public override void Load(INavigationParameters parameters) => Sales = _database.Query<Sale>("SELECT * FROM Sale ORDER BY SaleNumber");

        [RelayCommand]
        private Task ShowCruiseSelect(Sale sale) => _navigation.NavigateAsync("CruiseSelect", new NavigationParameters { { "SaleID", sale.SaleID } });

        [RelayCommand]
        private Task ShowImport() => _navigation.NavigateAsync("Import");
    }
}
