/*
 * Returns true when the bound string is one of the comma-separated, trimmed methods in MethodMap,
 * where "THREEPPNT" is read as "3PPNT". For example, the map "STR, THREEPPNT" matches "3PPNT".
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace BelneRel.XF.Converters
{
    public class CruiseMethodToBoolConverter : IValueConverter
    {
        public string MethodMap { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => MethodMap.Replace("THREEPPNT", "3PPNT").Split(',').Select(m => m.Trim()).Contains(value as string);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
