/*
 * Maps a count-measure code to one of three colors set in markup: "M" gives Measure, "I" gives
 * Insurance, and anything else, null included, gives Default. One-way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelneRel.XF.Converters
{
    public class CountMeasureToColorConverter : IValueConverter
    {
        public Color Default { get; set; }

        public Color Measure { get; set; }

        public Color Insurance { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value switch { "M" => Measure, "I" => Insurance, _ => Default };

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
