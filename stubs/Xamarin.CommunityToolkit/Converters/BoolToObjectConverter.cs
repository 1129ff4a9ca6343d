// Stand-in for Xamarin.CommunityToolkit: TrueObject or FalseObject; back, whether the value is TrueObject.
namespace Xamarin.CommunityToolkit.Converters
{
    public class BoolToObjectConverter : IValueConverter
    {
        public object TrueObject { get; set; }
        public object FalseObject { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is true ? TrueObject : FalseObject;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Equals(value, TrueObject);
    }
}
