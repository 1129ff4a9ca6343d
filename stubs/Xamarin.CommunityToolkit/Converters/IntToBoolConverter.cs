// Stand-in for Xamarin.CommunityToolkit: a number is true when not 0; back, true is 1 and false 0.
namespace Xamarin.CommunityToolkit.Converters
{
    public class IntToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value != null && System.Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value is true ? 1 : 0;
    }
}
