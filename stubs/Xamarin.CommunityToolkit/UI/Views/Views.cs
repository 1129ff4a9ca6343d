// Stand-in for Xamarin.CommunityToolkit: the expander and the tab view.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views;

// Header and Content are its logical children, in that order.
public class Expander : View
{
    public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(View), typeof(Expander), propertyChanged: Adopt),
        ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(Expander), propertyChanged: Adopt),
        IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander));

    public View Header { get => (View)GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
    public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
    /// <summary>
    /// IsExpanded changes nothing in this stub, since Content stays a logical child either way; the
    /// toolkit's Expander shows Content only when expanded.
    /// </summary>
    public bool IsExpanded { get => (bool)GetValue(IsExpandedProperty); set => SetValue(IsExpandedProperty, value); }

    static void Adopt(BindableObject bindable, object oldValue, object newValue)
    {
        var e = (Expander)bindable;
        foreach (var child in new[] { (Element)oldValue, e.Header, e.Content })
            e.RemoveLogicalChild(child);
        e.AddLogicalChild(e.Header);
        e.AddLogicalChild(e.Content);
    }
}

// Only a style's target.
public class TabView : ContentView
{
    public static readonly BindableProperty TabStripHeightProperty = BindableProperty.Create("TabStripHeight", typeof(double), typeof(TabView), 48d),
        TabStripBorderColorProperty = BindableProperty.Create("TabStripBorderColor", typeof(Color), typeof(TabView), Color.Default),
        TabStripBackgroundColorProperty = BindableProperty.Create("TabStripBackgroundColor", typeof(Color), typeof(TabView), Color.Default);
}
