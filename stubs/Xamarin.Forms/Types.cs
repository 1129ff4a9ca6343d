// Stand-in for Xamarin.Forms (no screen): value types, image sources, enums, event arguments and XAML attributes.
namespace Xamarin.Forms;

public enum FontAttributes { None, Bold }
public enum TextAlignment { Start, Center }
public enum StackOrientation { Vertical, Horizontal }
public enum LayoutAlignment { Start, Center, End, Fill }
public enum GridUnitType { Absolute, Star, Auto }
public enum AbsoluteLayoutFlags { None, PositionProportional = 3, All = 15 }
public enum OpenSwipeItem { LeftItems }
public enum SelectionMode { None, Single }

public readonly record struct Color(double R, double G, double B, double A)
{
    public static readonly Color Default = new(-1, -1, -1, -1), Transparent = FromHex("#0FFF"), White = FromHex("FFF"), Black = FromHex("000"), Red = FromHex("F00"),
        Green = FromHex("008000"), Gold = FromHex("FFD700"), Orange = FromHex("FFA500"), LightGray = FromHex("D3D3D3"), DarkGray = FromHex("A9A9A9"), DimGray = FromHex("696969"), LightBlue = FromHex("ADD8E6");

    // #RGB, #ARGB, #RRGGBB or #AARRGGBB.
    public static Color FromHex(string hex)
    {
        hex = hex.TrimStart('#');
        if (hex.Length < 6) hex = string.Concat(hex.Select(c => new string(c, 2)));
        // An empty or malformed string makes uint.Parse throw here, while Xamarin.Forms returns
        // Color.Default for a string too short to read.
        var v = uint.Parse(hex, NumberStyles.HexNumber);
        return new((v >> 16 & 255) / 255.0, (v >> 8 & 255) / 255.0, (v & 255) / 255.0, hex.Length > 6 ? (v >> 24) / 255.0 : 1);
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
    public static readonly Keyboard Default = new(), Numeric = new();
}

public abstract class Brush
{
    public static implicit operator Brush(Color color) => new SolidColorBrush(color);
}

public class SolidColorBrush([Parameter("Color")] Color color) : Brush
{
    public Color Color { get; } = color;
}

public abstract class ImageSource { }

public sealed class FileImageSource : ImageSource
{
    public string File { get; set; }
}

/// <summary>
/// Unlike Xamarin.Forms, these arguments carry only the new value and have no OldValue.
/// </summary>
public class ValueChangedEventArgs(double newValue) : EventArgs
{
    public double NewValue { get; } = newValue;
}

public class NavigationEventArgs(Page page) : EventArgs
{
    public Page Page { get; } = page;
}

public sealed class ContentPropertyAttribute(string name) : Attribute
{
    public string Name { get; } = name;
}

// The XAML attribute that gives a constructor parameter.
public sealed class ParameterAttribute(string name) : Attribute
{
    public string Name { get; } = name;
}
