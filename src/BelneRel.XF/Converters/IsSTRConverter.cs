/*
 * Gives true only for the exact string "STR"; any other value, including null or a differently
 * cased string, gives false.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelneRel.XF.Converters
{
    public class IsSTRConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is "STR";

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
