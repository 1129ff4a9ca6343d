/*
 * Shows Value in place of null. Converting back, a value equal to Value becomes null again, so a
 * placeholder entry round-trips to null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelneRel.XF.Converters
{
    public class ReplaceNullConverter : IValueConverter
    {
        public object Value { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value ?? Value;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Equals(value, Value) ? null : value;
    }
}
