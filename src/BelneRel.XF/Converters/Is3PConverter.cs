/*
 * Gives true only for the strings "3P" and "S3P"; any other value, null or non-string included,
 * gives false.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelneRel.XF.Converters
{
    public class Is3PConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is "3P" or "S3P";

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
