/*
 * Edits one tree audit rule. Load reads every tree field, in table order, as the choices for the
 * rule's field, and loads the rule by its ID. Save writes the field, limits and description back
 * and returns to the previous page.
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
    public partial class TreeAuditRuleEditViewModel : ViewModelBase
    {
        private readonly NavigationService _navigationService;
        private readonly Database _database;

        [ObservableProperty]
        private List<TreeFieldSetup> _treeFieldOptions;

        [ObservableProperty]
        private TreeAuditRule _treeAuditRule;

        public TreeAuditRuleEditViewModel(NavigationService navigationService, Database database)
        {
            _navigationService = navigationService;
            _database = database;
        }

        public override void Load(INavigationParameters parameters)
        {
            // Each option carries only Field, and the rows come from TreeField rather than from
            // any stratum's setup.
            TreeFieldOptions = _database.Query<TreeFieldSetup>("SELECT Field FROM TreeField ORDER BY rowid");
            TreeAuditRule = _database.QueryFirst<TreeAuditRule>("SELECT * FROM TreeAuditRule WHERE TreeAuditRuleID = @id", new { id = parameters.GetValue<string>("TreeAuditRuleID") });
        }

        [RelayCommand]
        private Task Save()
        {
            _database.Execute("UPDATE TreeAuditRule SET Field = @Field, Min = @Min, Max = @Max, Description = @Description WHERE TreeAuditRuleID = @TreeAuditRuleID", TreeAuditRule);
            return _navigationService.GoBackAsync();
        }
    }
}
