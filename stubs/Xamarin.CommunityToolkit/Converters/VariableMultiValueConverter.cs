// Stand-in for Xamarin.CommunityToolkit: a condition over how many bound values are true.
namespace Xamarin.CommunityToolkit.Converters
{
    public enum MultiBindingCondition
    {
        None,
        All,
        Any,
        Exact,
        GreaterThan,
        LessThan,
    }

    public class VariableMultiValueConverter : IMultiValueConverter
    {
        public MultiBindingCondition ConditionType { get; set; }
        public int Count { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length == 0 || values.Any(v => !(v is bool)))
            {
                return false;
            }
            var count = values.Count(v => v is true);
            return ConditionType switch
            {
                MultiBindingCondition.None => count == 0,
                MultiBindingCondition.All => count == values.Length,
                MultiBindingCondition.Any => count > 0,
                MultiBindingCondition.Exact => count == Count,
                MultiBindingCondition.GreaterThan => count > Count,
                _ => count < Count,
            };
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => null;
    }
}
