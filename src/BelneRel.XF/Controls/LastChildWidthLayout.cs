/*
 * A stack layout that the constructor sets to horizontal, with a bindable LastChildWidth value
 * that defaults to -1. A later Orientation setting can still override the constructor's choice.
 */
using Xamarin.Forms;

namespace BelneRel.XF.Controls
{
    public class LastChildWidthLayout : StackLayout
    {
        public static readonly BindableProperty LastChildWidthProperty = BindableProperty.Create(nameof(LastChildWidth), typeof(double), typeof(LastChildWidthLayout), -1d);

        public LastChildWidthLayout()
        {
            Orientation = StackOrientation.Horizontal;
        }

        public double LastChildWidth { get => (double)GetValue(LastChildWidthProperty); set => SetValue(LastChildWidthProperty, value); }
    }
}
