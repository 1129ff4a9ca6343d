// Stand-in for Xamarin.CommunityToolkit: true for a list with items.
namespace Xamarin.CommunityToolkit.Converters
{
    public class ListIsNotNullOrEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is IEnumerable list && list.Cast<object>().Any();
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
