// Stand-in for Xamarin.CommunityToolkit: the converters.
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Converters;

// What the one-way converters share: their conversion of (value, parameter); ConvertBack only where given.
public abstract class BaseConverter(Func<object, object, object> convert, Func<object, object> back = null) : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => convert(value, parameter);
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => back == null ? throw new NotSupportedException() : back(value);

    protected static bool IsEmpty(object value) => value == null || value is string s && string.IsNullOrWhiteSpace(s);
    protected static bool HasItems(object value) => value is IEnumerable list && list.Cast<object>().Any();
}

// Whether the value equals the ConverterParameter.
public class EqualConverter() : BaseConverter((v, p) => Equals(v, p));

// A number is true when not 0; back, true is 1 and false 0.
public class IntToBoolConverter() : BaseConverter((v, _) => v != null && System.Convert.ToDouble(v, CultureInfo.InvariantCulture) != 0, v => v is true ? 1 : 0);

public class InvertedBoolConverter() : BaseConverter((v, _) => v is not true, v => v is not true);

// Null, an empty or a whitespace string.
public class IsNullOrEmptyConverter() : BaseConverter((v, _) => IsEmpty(v));

public class IsNotNullOrEmptyConverter() : BaseConverter((v, _) => !IsEmpty(v));

public class ListIsNullOrEmptyConverter() : BaseConverter((v, _) => !HasItems(v));

public class ListIsNotNullOrEmptyConverter() : BaseConverter((v, _) => HasItems(v));

// TrueObject or FalseObject; back, whether the value is TrueObject.
public class BoolToObjectConverter : IValueConverter
{
    public object TrueObject { get; set; }
    public object FalseObject { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is true ? TrueObject : FalseObject;
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Equals(value, TrueObject);
}

public enum MultiBindingCondition
{
    None,
    All,
    Any,
}

// A condition over how many of the bound values (all bools) are true.
public class VariableMultiValueConverter : IMultiValueConverter
{
    public MultiBindingCondition ConditionType { get; set; }

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) => values is { Length: > 0 } && values.All(v => v is bool) && ConditionType switch
    {
        MultiBindingCondition.All => values.All(v => v is true),
        MultiBindingCondition.Any => values.Any(v => v is true),
        _ => !values.Any(v => v is true),
    };

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => null;
}
