// Stand-in for Xamarin.CommunityToolkit: true for null, an empty or a whitespace string.
namespace Xamarin.CommunityToolkit.Converters
{
    public class IsNullOrEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value == null || value is string s && string.IsNullOrWhiteSpace(s);
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
