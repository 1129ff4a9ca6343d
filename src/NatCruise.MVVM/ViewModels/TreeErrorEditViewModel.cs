/*
 * Edits whether one tree audit finding is resolved. Load reads the TreeError row for the tree and
 * rule named in the navigation parameters and copies its fields into bindable properties. Save
 * writes only to TreeAuditResolution: it adds or replaces a resolution when IsResolved is set and
 * deletes it otherwise. It then raises Saved and does not navigate itself.
 */
using BelneRel.XF.Data;
using BelneRel.XF.Services;
using BelneRel.XF.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CruiseDAL.V3.Models;
using Prism.Navigation;
using System;
using System.Threading.Tasks;

namespace NatCruise.MVVM.ViewModels
{
    public partial class TreeErrorEditViewModel : ViewModelBase
    {
        private readonly NavigationService _navigationService;
        private readonly Database _database;
        /// <summary>
        /// Kept from Load for the cruise, tree and rule IDs that Save writes.
        /// </summary>
        private TreeError _error;

        [ObservableProperty]
        private string _message;

        [ObservableProperty]
        private string _level;

        [ObservableProperty]
        private bool _isResolved;

        [ObservableProperty]
        private string _resolution;

        [ObservableProperty]
        private string _initials;

        public TreeErrorEditViewModel(NavigationService navigationService, Database database)
        {
            _navigationService = navigationService;
            _database = database;
        }

        public EventHandler Saved { get; set; }

        public override void Load(INavigationParameters parameters)
        {
            _error = _database.QueryFirst<TreeError>("SELECT * FROM TreeError WHERE TreeID = @id AND TreeAuditRuleID = @ruleID",
                new { id = parameters.GetValue<string>("TreeID"), ruleID = parameters.GetValue<string>("TreeAuditRuleID") });
            (Message, Level, IsResolved, Resolution, Initials) = (_error.Message, _error.Level, _error.IsResolved, _error.Resolution, _error.Initials);
        }

        [RelayCommand]
        private async Task Save()
        {
            // Resolving needs a non-blank Resolution, which the message calls remarks, and
            // initials; clearing the flag needs neither.
            if (IsResolved && (string.IsNullOrWhiteSpace(Resolution) || string.IsNullOrWhiteSpace(Initials)))
            {
                await _navigationService.ShowMessageAsync("Remarks and initials are needed to suppress a warning");
                return;
            }
            // SQLite's INSERT OR REPLACE replaces a row that clashes on a unique constraint
            // instead of failing. The DELETE branch uses only the two IDs from the shared
            // parameter object.
            _database.Execute(IsResolved
                ? "INSERT OR REPLACE INTO TreeAuditResolution (CruiseID, TreeID, TreeAuditRuleID, Resolution, Initials) VALUES (@CruiseID, @TreeID, @TreeAuditRuleID, @resolution, @initials)"
                : "DELETE FROM TreeAuditResolution WHERE TreeID = @TreeID AND TreeAuditRuleID = @TreeAuditRuleID",
                new { _error.CruiseID, _error.TreeID, _error.TreeAuditRuleID, resolution = Resolution, initials = Initials });
            Saved?.Invoke(this, EventArgs.Empty);
        }
    }
}
