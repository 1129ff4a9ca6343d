// Stand-in for Xamarin.Forms (no screen): bindings, relative sources and value converters.
namespace Xamarin.Forms;

public interface IValueConverter
{
    object Convert(object value, Type targetType, object parameter, CultureInfo culture);
    object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
}

public interface IMultiValueConverter
{
    object Convert(object[] values, Type targetType, object parameter, CultureInfo culture);
    object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture);
}

/// <summary>
/// Unlike the Xamarin.Forms constructor, this one takes no binding mode, and the class has no
/// ConverterParameter property.
/// </summary>
public sealed class Binding(string path = ".", IValueConverter converter = null, string stringFormat = null, object source = null)
{
    public string Path { get; set; } = path;
    public BindingMode Mode { get; set; }
    public IValueConverter Converter { get; set; } = converter;
    public string StringFormat { get; set; } = stringFormat;
    public object Source { get; set; } = source;
    public object FallbackValue { get; set; }
    public object TargetNullValue { get; set; }
}

// TemplatedParent: the control whose ControlTemplate built the target's branch.
public sealed class RelativeBindingSource
{
    public static RelativeBindingSource TemplatedParent { get; } = new();

    internal object Resolve(BindableObject target) => (target as Element)?.Up().FirstOrDefault(e => e.Parent is TemplatedView v && v._root == e)?.Parent;
}

public static class BindableObjectExtensions
{
    public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path) => self.SetBinding(targetProperty, new Binding(path));
}
