/*
 * Returns a new list with Value first and then the bound collection's items, so [A, B] gives
 * [Value, A, B]. A null or non-enumerable value gives just [Value].
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace BelneRel.XF.Converters
{
    public class PrependConverter : IValueConverter
    {
        public object Value { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => ((value as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>()).Prepend(Value).ToList();

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
