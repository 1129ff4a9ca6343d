/*
 * Tree-field setup built on FieldSetupViewModel, passing "Tree" and each setup's Field to the
 * base; its members only re-expose the base's list and commands under tree names.
 */
using BelneRel.XF.Data;
using CommunityToolkit.Mvvm.Input;
using CruiseDAL.V3.Models;
using System.Collections.Generic;

namespace BelneRel.XF.ViewModels
{
    public class TreeFieldSetupViewModel : FieldSetupViewModel<TreeFieldSetup>
    {
        public TreeFieldSetupViewModel(Database database)
            : base(database, "Tree", s => s.Field)
        {
        }

        public List<string> AvalibleTreeFields => AvalibleFields;

        public RelayCommand<string> AddTreeFieldCommand => AddFieldCommand;

        public RelayCommand<TreeFieldSetup> RemoveTreeFieldCommand => RemoveFieldCommand;
    }
}
