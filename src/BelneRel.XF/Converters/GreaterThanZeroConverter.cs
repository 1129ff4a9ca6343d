/*
 * A one-way converter that gives true when the bound value, read as a double in invariant culture,
 * is above zero. Null gives false, and ConvertBack always throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelneRel.XF.Converters
{
    public class GreaterThanZeroConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value != null && System.Convert.ToDouble(value, CultureInfo.InvariantCulture) > 0;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
