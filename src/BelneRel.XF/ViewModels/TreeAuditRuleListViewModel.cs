/*
 * Lists the current cruise's tree audit rules and the tree field names, adds a rule from a
 * form-bound draft, deletes one, and opens the edit page for a rule. Load runs both queries and is
 * called again after each add or delete to refresh the lists. Load never reads its parameters,
 * which is why the commands can pass null. The cruise comes from CurrentCruiseID, not from the
 * draft rule.
 */
using BelneRel.XF.Data;
using BelneRel.XF.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CruiseDAL.V3.Models;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BelneRel.XF.ViewModels
{
    public partial class TreeAuditRuleListViewModel : ViewModelBase
    {
        private readonly NavigationService _navigationService;
        private readonly Database _database;

        [ObservableProperty]
        private List<TreeFieldSetup> _treeFieldOptions;

        [ObservableProperty]
        private TreeAuditRule _newTreeAuditRule = new TreeAuditRule();

        [ObservableProperty]
        private List<TreeAuditRule> _treeAuditRules;

        public TreeAuditRuleListViewModel(NavigationService navigationService, Database database)
        {
            _navigationService = navigationService;
            _database = database;
            ShowEditTreeAuditRule = new AsyncRelayCommand<TreeAuditRule>(r => _navigationService.NavigateAsync("TreeAuditRuleEdit",
                new NavigationParameters { { "TreeAuditRuleID", r.TreeAuditRuleID } }));
        }

        public AsyncRelayCommand<TreeAuditRule> ShowEditTreeAuditRule { get; }

        public override void Load(INavigationParameters parameters)
        {
            // Only the Field column is selected, so the other TreeFieldSetup members keep their
            // defaults.
            TreeFieldOptions = _database.Query<TreeFieldSetup>("SELECT Field FROM TreeField ORDER BY rowid");
            TreeAuditRules = _database.Query<TreeAuditRule>("SELECT * FROM TreeAuditRule WHERE CruiseID = @cruiseID ORDER BY Field, rowid", new { cruiseID = CurrentCruiseID });
        }

        [RelayCommand]
        private async Task AddNewTreeAuditRule()
        {
            var rule = NewTreeAuditRule;
            if (string.IsNullOrEmpty(rule.Field))
            {
                await _navigationService.ShowMessageAsync("Choose a field for the rule");
                return;
            }
            // A new GUID string becomes the rule's ID. Min, Max and Description are stored as the
            // draft holds them, nulls included.
            _database.Execute("INSERT INTO TreeAuditRule (CruiseID, TreeAuditRuleID, Field, Min, Max, Description) VALUES (@cruiseID, @id, @Field, @Min, @Max, @Description)",
                new { cruiseID = CurrentCruiseID, id = Guid.NewGuid().ToString(), rule.Field, rule.Min, rule.Max, rule.Description });
            // A fresh draft clears the bound form for the next rule.
            NewTreeAuditRule = new TreeAuditRule();
            Load(null);
        }

        [RelayCommand]
        private void DeleteTreeAuditRule(TreeAuditRule rule)
        {
            // The rule's TreeAuditResolution rows are deleted in the same command, before the rule
            // itself, so no resolution keeps this rule's ID.
            _database.Execute("DELETE FROM TreeAuditResolution WHERE TreeAuditRuleID = @id; DELETE FROM TreeAuditRule WHERE TreeAuditRuleID = @id", new { id = rule.TreeAuditRuleID });
            Load(null);
        }
    }
}
