/*
 * A picker that selects by value. When SelectedValue, SelectedValuePath or ItemsSource changes,
 * the first item whose value equals SelectedValue becomes SelectedItem. When the user picks an
 * item, its value is written back through the two-way SelectedValue.
 */
using System.Linq;
using Xamarin.Forms;

namespace BelneRel.XF.Controls
{
    public class ValuePicker : Picker
    {
        public static readonly BindableProperty SelectedValueProperty = BindableProperty.Create(nameof(SelectedValue), typeof(object), typeof(ValuePicker), null, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((ValuePicker)b).SelectValue());
        public static readonly BindableProperty SelectedValuePathProperty = BindableProperty.Create(nameof(SelectedValuePath), typeof(string), typeof(ValuePicker), propertyChanged: (b, o, n) => ((ValuePicker)b).SelectValue());

        public object SelectedValue { get => GetValue(SelectedValueProperty); set => SetValue(SelectedValueProperty, value); }

        public string SelectedValuePath { get => (string)GetValue(SelectedValuePathProperty); set => SetValue(SelectedValuePathProperty, value); }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(ItemsSource))
            {
                SelectValue();
            }
            else if (propertyName == nameof(SelectedItem) && SelectedItem != null)
            {
                // A null selection is skipped, so a value set before its items load survives. For
                // example, 7 set before ItemsSource finds no match and SelectedItem stays null;
                // once items arrive, the branch above selects the matching item.
                SelectedValue = ValueOf(SelectedItem);
            }
        }

        /// <summary>
        /// With no path the item is its own value. A path that names no property on the item gives
        /// null.
        /// </summary>
        private object ValueOf(object item) => SelectedValuePath == null ? item : item.GetType().GetProperty(SelectedValuePath)?.GetValue(item);

        private void SelectValue() => SelectedItem = ItemsSource?.Cast<object>().FirstOrDefault(i => Equals(ValueOf(i), SelectedValue));
    }
}
