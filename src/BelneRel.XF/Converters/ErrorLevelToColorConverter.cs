/*
 * Maps an error level to one of three colors set in markup: "E" gives Error, "W" gives Warning,
 * and any other value, null included, gives Default. One-way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelneRel.XF.Converters
{
    public class ErrorLevelToColorConverter : IValueConverter
    {
        public Color Default { get; set; }

        public Color Error { get; set; }

        public Color Warning { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value switch { "E" => Error, "W" => Warning, _ => Default };

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
