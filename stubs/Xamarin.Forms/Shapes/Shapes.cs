// Stand-in for Xamarin.Forms (no screen): shapes (brushes kept, nothing drawn).
namespace Xamarin.Forms.Shapes;

public sealed class Ellipse : View
{
    /// <summary>
    /// Fill and Stroke are plain properties here, but bindable in Xamarin.Forms.
    /// </summary>
    public Brush Fill { get; set; }
    public Brush Stroke { get; set; }
}
