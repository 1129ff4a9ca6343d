/*
 * Keeps an ordered list of field setups for one stratum of the current cruise, for the kind a
 * subclass passes in, along with the fields of that kind not yet in the list. Load reads both
 * lists and must run before any command, because it records the cruise and stratum that every
 * later write uses. Each command builds a new ordered list of field names and hands it to Store.
 * Store deletes the stratum's rows, inserts the list again with FieldOrder counting from 1, and
 * then calls Load to refresh both lists.
 */
using BelneRel.XF.Data;
using CommunityToolkit.Mvvm.Input;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneRel.XF.ViewModels
{
    // a stratum's tree or log field setups ("Tree"/"Log": the {kind}Field and {kind}FieldSetup tables), stored in order as they change
    public abstract class FieldSetupViewModel<T> : ViewModelBase
    {
        private readonly Database _database;
        private readonly string _kind;
        /// <summary>
        /// Pulls the field name out of a setup; setups are matched, removed and moved by that name,
        /// so two setups with one name count as one.
        /// </summary>
        private readonly Func<T, string> _field;
        private string _cruiseID;
        private string _stratumCode;
        private List<T> _fieldSetups;
        private List<string> _avalibleFields;

        protected FieldSetupViewModel(Database database, string kind, Func<T, string> field)
        {
            _database = database;
            _kind = kind;
            _field = field;
            // A null field is dropped, and a field already in the list is removed again by
            // Distinct, so in both cases the stored list stays the same; a new field goes to the
            // end.
            AddFieldCommand = new RelayCommand<string>(f => Store(Fields.Append(f).Where(x => x != null).Distinct()));
            RemoveFieldCommand = new RelayCommand<T>(s => Store(Fields.Where(f => f != _field(s))));
            MoveUpCommand = new RelayCommand<T>(s => Move(s, -1));
            MoveDownCommand = new RelayCommand<T>(s => Move(s, 1));
        }

        public List<T> FieldSetups { get => _fieldSetups; private set => SetProperty(ref _fieldSetups, value); }

        public RelayCommand<T> MoveUpCommand { get; }

        public RelayCommand<T> MoveDownCommand { get; }

        protected List<string> AvalibleFields
        {
            get => _avalibleFields;
            // The change is raised under the kind-specific name, such as AvalibleLogFields, so
            // views bound to a subclass's wrapper property refresh.
            private set => SetProperty(ref _avalibleFields, value, $"Avalible{_kind}Fields");
        }

        protected RelayCommand<string> AddFieldCommand { get; }

        protected RelayCommand<T> RemoveFieldCommand { get; }

        private IEnumerable<string> Fields => FieldSetups.Select(_field);

        public override void Load(INavigationParameters parameters)
        {
            _cruiseID = CurrentCruiseID;
            _stratumCode = parameters.GetValue<string>("StratumCode");
            var args = new { cruiseID = _cruiseID, code = _stratumCode };
            FieldSetups = _database.Query<T>($"SELECT * FROM {_kind}FieldSetup WHERE CruiseID = @cruiseID AND StratumCode = @code ORDER BY FieldOrder", args);
            // Offered fields are the kind's fields minus those already set up for this stratum, in
            // table insertion order.
            AvalibleFields = _database.Query<string>($"SELECT Field FROM {_kind}Field WHERE Field NOT IN " +
                $"(SELECT Field FROM {_kind}FieldSetup WHERE CruiseID = @cruiseID AND StratumCode = @code) ORDER BY rowid", args);
        }

        private void Move(T setup, int step)
        {
            var fields = Fields.ToList();
            var i = fields.IndexOf(_field(setup));
            // A move past either end is ignored: with [A, B, C], moving A up gives i + step = -1
            // and nothing is stored, while moving C up swaps it to give [A, C, B].
            if (i + step >= 0 && i + step < fields.Count)
            {
                (fields[i], fields[i + step]) = (fields[i + step], fields[i]);
                Store(fields);
            }
        }

        private void Store(IEnumerable<string> fields)
        {
            var list = fields.ToList();
            _database.Execute($"DELETE FROM {_kind}FieldSetup WHERE CruiseID = @cruiseID AND StratumCode = @code", new { cruiseID = _cruiseID, code = _stratumCode });
            for (var i = 0; i < list.Count; i++)
            {
                _database.Execute($"INSERT INTO {_kind}FieldSetup (CruiseID, StratumCode, Field, FieldOrder) VALUES (@cruiseID, @code, @field, @order)",
                    new { cruiseID = _cruiseID, code = _stratumCode, field = list[i], order = i + 1 });
            }
            // Reloading replaces FieldSetups and AvalibleFields with what was just stored; it
            // reads CurrentCruiseID again, while the writes above used the ID saved by the last
            // Load.
            Load(new NavigationParameters { { "StratumCode", _stratumCode } });
        }
    }
}
