/*
 * Edits one tree's fields. Load reads the tree named by the TreeID parameter, builds one
 * TreeFieldValueViewModel per field set up for the tree's cruise and stratum in FieldOrder, and
 * loads the tree's errors. Each field row calls Save whenever its value changes. Save converts the
 * text to the type of the matching Tree property, writes that single column, and re-reads the
 * errors. Tapping an error opens TreeErrorEdit for that tree and audit rule.
 */
using BelneRel.XF.Data;
using BelneRel.XF.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CruiseDAL.V3.Models;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace BelneRel.XF.ViewModels
{
    public partial class TreeEditViewModel : ViewModelBase
    {
        private readonly NavigationService _navigationService;
        private readonly Database _database;

        [ObservableProperty]
        private Tree _tree;

        [ObservableProperty]
        private List<TreeFieldValueViewModel> _fields;

        [ObservableProperty]
        private List<TreeError> _errors;

        public TreeEditViewModel(NavigationService navigationService, Database database)
        {
            _navigationService = navigationService;
            _database = database;
        }

        public override void Load(INavigationParameters parameters)
        {
            Tree = _database.QueryFirst<Tree>("SELECT * FROM Tree WHERE TreeID = @id", new { id = parameters.GetValue<string>("TreeID") });
            // The Tree object supplies @CruiseID and @StratumCode. Each field name must match a
            // Tree property, because its current value is read by reflection and shown as
            // invariant text.
            Fields = _database.Query<string>("SELECT Field FROM TreeFieldSetup WHERE CruiseID = @CruiseID AND StratumCode = @StratumCode ORDER BY FieldOrder", Tree)
                .Select(f => new TreeFieldValueViewModel(f, Convert.ToString(typeof(Tree).GetProperty(f).GetValue(Tree), CultureInfo.InvariantCulture), Save)).ToList();
            LoadErrors();
        }

        private void LoadErrors() => Errors = _database.Query<TreeError>("SELECT * FROM TreeError WHERE TreeID = @TreeID ORDER BY Field", Tree);

        private void Save(TreeFieldValueViewModel field)
        {
            object value;
            try
            {
                // Empty text is written as NULL. Otherwise the text is converted with invariant
                // culture, so "12.5" for a double property becomes 12.5.
                value = string.IsNullOrEmpty(field.Value) ? null : Convert.ChangeType(field.Value, typeof(Tree).GetProperty(field.Field).PropertyType, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is OverflowException)
            {
                // The message is not awaited. The database row and the error list stay as they
                // were, while the row keeps showing the rejected text.
                _ = _navigationService.ShowMessageAsync($"{field.Value} is not a valid {field.Field}; it is not saved");
                return;
            }
            _database.Execute($"UPDATE Tree SET {field.Field} = @value WHERE TreeID = @id", new { value, id = Tree.TreeID });
            // Errors are re-read after every successful write so the list follows the new value.
            LoadErrors();
        }

        [RelayCommand]
        private Task ShowTreeErrorEdit(TreeError error) => _navigationService.NavigateAsync("TreeErrorEdit",
            new NavigationParameters { { "TreeID", error.TreeID }, { "TreeAuditRuleID", error.TreeAuditRuleID } });
    }
}
