// Stand-in for Xamarin.Forms (no screen): bindings, relative sources and value converters.
namespace Xamarin.Forms;

public enum RelativeBindingSourceMode { TemplatedParent, Self, FindAncestor, FindAncestorBindingContext }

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

public abstract class BindingBase
{
    public BindingMode Mode { get; set; }
    public string StringFormat { get; set; }
    public object FallbackValue { get; set; }
    public object TargetNullValue { get; set; }
}

public sealed class Binding : BindingBase
{
    public Binding() { }

    public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null, string stringFormat = null, object source = null)
    {
        (Path, Mode, Converter, ConverterParameter, StringFormat, Source) = (path, mode, converter, converterParameter, stringFormat, source);
    }

    public string Path { get; set; }
    public IValueConverter Converter { get; set; }
    public object ConverterParameter { get; set; }
    public object Source { get; set; }
}

// Self is the target; TemplatedParent is the control whose ControlTemplate built the target's branch.
public sealed class RelativeBindingSource(RelativeBindingSourceMode mode)
{
    public static RelativeBindingSource Self { get; } = new(RelativeBindingSourceMode.Self);
    public static RelativeBindingSource TemplatedParent { get; } = new(RelativeBindingSourceMode.TemplatedParent);
    public RelativeBindingSourceMode Mode { get; } = mode;

    internal object Resolve(BindableObject target)
    {
        if (Mode == RelativeBindingSourceMode.Self) return target;
        for (var e = target as Element; e?.Parent != null; e = e.Parent)
            if (e.Parent is TemplatedView v && v._root == e) return v;
        return null;
    }
}

public static class BindableObjectExtensions
{
    public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, string stringFormat = null) =>
        self.SetBinding(targetProperty, new Binding(path, mode, converter, stringFormat: stringFormat));
}
