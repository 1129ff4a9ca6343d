/*
 * Field setup for logs: binds the shared base to the Log tables, using each setup's Field as its
 * name, and exposes the base's list and add/remove commands under log-specific names.
 */
using BelneRel.XF.Data;
using CommunityToolkit.Mvvm.Input;
using CruiseDAL.V3.Models;
using System.Collections.Generic;

namespace BelneRel.XF.ViewModels
{
    public class LogFieldSetupViewModel : FieldSetupViewModel<LogFieldSetup>
    {
        public LogFieldSetupViewModel(Database database)
            : base(database, "Log", s => s.Field)
        {
        }

        public List<string> AvalibleLogFields => AvalibleFields;

        public RelayCommand<string> AddLogFieldCommand => AddFieldCommand;

        public RelayCommand<LogFieldSetup> RemoveLogFieldCommand => RemoveFieldCommand;
    }
}
