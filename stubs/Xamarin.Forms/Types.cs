// Stand-in for Xamarin.Forms (no screen): value types, image sources, enums, event arguments and XAML attributes.
namespace Xamarin.Forms;

[Flags]
public enum FontAttributes { None, Bold, Italic }
public enum TextAlignment { Start, Center, End }
public enum StackOrientation { Vertical, Horizontal }
public enum LayoutAlignment { Start, Center, End, Fill }
public enum GridUnitType { Absolute, Star, Auto }
[Flags]
public enum AbsoluteLayoutFlags { None, XProportional, YProportional, PositionProportional, WidthProportional, HeightProportional = 8, SizeProportional = 12, All = 15 }
public enum OpenSwipeItem { LeftItems, TopItems, RightItems, BottomItems }
public enum ListViewSelectionMode { None, Single }
public enum SelectionMode { None, Single, Multiple }
public enum ItemsLayoutOrientation { Vertical, Horizontal }

public readonly record struct Color(double R, double G, double B, double A)
{
    public static readonly Color Default = new(-1, -1, -1, -1), Transparent = FromHex("#0FFF"), White = FromHex("FFF"), Black = FromHex("000"), Red = FromHex("F00"),
        Green = FromHex("008000"), Gold = FromHex("FFD700"), Orange = FromHex("FFA500"), LightGray = FromHex("D3D3D3"), DarkGray = FromHex("A9A9A9"), DimGray = FromHex("696969"), LightBlue = FromHex("ADD8E6");

    public Color(double r, double g, double b) : this(r, g, b, 1) { }

    public static Color FromRgba(int r, int g, int b, int a) => new(r / 255.0, g / 255.0, b / 255.0, a / 255.0);
    public static Color FromRgb(int r, int g, int b) => FromRgba(r, g, b, 255);

    // #RGB, #ARGB, #RRGGBB or #AARRGGBB.
    public static Color FromHex(string hex)
    {
        hex = hex.TrimStart('#');
        if (hex.Length < 6) hex = string.Concat(hex.Select(c => new string(c, 2)));
        var v = uint.Parse(hex, NumberStyles.HexNumber);
        return FromRgba((int)(v >> 16 & 255), (int)(v >> 8 & 255), (int)(v & 255), hex.Length > 6 ? (int)(v >> 24) : 255);
    }
}

public readonly record struct Thickness(double Left, double Top, double Right, double Bottom)
{
    public Thickness(double uniformSize) : this(uniformSize, uniformSize, uniformSize, uniformSize) { }
    public Thickness(double horizontalSize, double verticalSize) : this(horizontalSize, verticalSize, horizontalSize, verticalSize) { }

    public static implicit operator Thickness(double uniformSize) => new(uniformSize);
}

public readonly record struct LayoutOptions(LayoutAlignment Alignment, bool Expands)
{
    public static readonly LayoutOptions Start = new(LayoutAlignment.Start, false), Center = new(LayoutAlignment.Center, false), End = new(LayoutAlignment.End, false),
        Fill = new(LayoutAlignment.Fill, false), StartAndExpand = new(LayoutAlignment.Start, true), CenterAndExpand = new(LayoutAlignment.Center, true),
        EndAndExpand = new(LayoutAlignment.End, true), FillAndExpand = new(LayoutAlignment.Fill, true);
}

public readonly record struct GridLength(double Value, GridUnitType GridUnitType)
{
    public static readonly GridLength Auto = new(1, GridUnitType.Auto), Star = new(1, GridUnitType.Star);

    public GridLength(double value) : this(value, GridUnitType.Absolute) { }

    public static implicit operator GridLength(double absoluteValue) => new(absoluteValue);
}

public readonly record struct Rectangle(double X, double Y, double Width, double Height);

public sealed class Keyboard
{
    readonly string _name;

    Keyboard(string name) => _name = name;

    public static Keyboard Default { get; } = new("Default");
    public static Keyboard Numeric { get; } = new("Numeric");

    public override string ToString() => _name;
}

public abstract class Brush
{
    public static implicit operator Brush(Color color) => new SolidColorBrush(color);
}

public class SolidColorBrush(Color color) : Brush
{
    public SolidColorBrush() : this(default) { }

    public Color Color { get; set; } = color;
}

public abstract class ImageSource
{
    public static ImageSource FromFile(string file) => new FileImageSource { File = file };
    public static implicit operator ImageSource(string source) => FromFile(source);
}

public sealed class FileImageSource : ImageSource
{
    public string File { get; set; }
    public static implicit operator FileImageSource(string file) => new() { File = file };
    public override string ToString() => File;
}

public class TextChangedEventArgs(string oldTextValue, string newTextValue) : EventArgs
{
    public string OldTextValue { get; } = oldTextValue;
    public string NewTextValue { get; } = newTextValue;
}

public class ValueChangedEventArgs(double oldValue, double newValue) : EventArgs
{
    public double OldValue { get; } = oldValue;
    public double NewValue { get; } = newValue;
}

public class ToggledEventArgs(bool value) : EventArgs
{
    public bool Value { get; } = value;
}

public class NavigationEventArgs(Page page) : EventArgs
{
    public Page Page { get; } = page;
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class ContentPropertyAttribute(string name) : Attribute
{
    public string Name { get; } = name;
}

// The XAML attribute that gives a constructor parameter.
[AttributeUsage(AttributeTargets.Parameter)]
public sealed class ParameterAttribute(string name) : Attribute
{
    public string Name { get; } = name;
}
