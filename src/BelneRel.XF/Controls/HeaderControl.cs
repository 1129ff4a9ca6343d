/*
 * A content view with three bindable properties: a header string, a header font size that defaults
 * to -1, and a stack orientation that defaults to vertical. The properties only store values; the
 * console host prints Header as the control's line.
 */
using Xamarin.Forms;

namespace BelneRel.XF.Controls
{
    public class HeaderControl : ContentView
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(string), typeof(HeaderControl));
        public static readonly BindableProperty HeaderFontSizeProperty = BindableProperty.Create(nameof(HeaderFontSize), typeof(double), typeof(HeaderControl), -1d);
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(StackOrientation), typeof(HeaderControl), StackOrientation.Vertical);

        public string Header { get => (string)GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }

        public double HeaderFontSize { get => (double)GetValue(HeaderFontSizeProperty); set => SetValue(HeaderFontSizeProperty, value); }

        public StackOrientation Orientation { get => (StackOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
    }
}
