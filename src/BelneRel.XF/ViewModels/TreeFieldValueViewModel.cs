using CommunityToolkit.Mvvm.ComponentModel;
using System;

namespace BelneRel.XF.ViewModels
{
    // one tree field on the tree edit page: its value as typed, handed on as it changes
    public class TreeFieldValueViewModel : ObservableObject
    {
        private readonly Action<TreeFieldValueViewModel> _changed;
        private string _value;

        public TreeFieldValueViewModel(string field, string value, Action<TreeFieldValueViewModel> changed)
        {
            Field = field;
            _value = value;
            _changed = changed;
        }

        public string Field { get; }

        public string Value
        {
            get => _value;
            set
            {
                if (SetProperty(ref _value, value))
                {
                    _changed(this);
                }
            }
        }
    }
}
