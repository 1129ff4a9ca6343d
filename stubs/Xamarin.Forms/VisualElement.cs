// Stand-in for Xamarin.Forms (no screen): visual elements and views: stored values, styles, behaviors, effects.
namespace Xamarin.Forms;

public class VisualElement : Element
{
    public static readonly BindableProperty BackgroundColorProperty = Of<Color>("BackgroundColor", Color.Default), WidthRequestProperty = Of<double>("WidthRequest", -1),
        HeightRequestProperty = Of<double>("HeightRequest", -1), IsVisibleProperty = Of<bool>("IsVisible", true), IsEnabledProperty = Of<bool>("IsEnabled", true), OpacityProperty = Of<double>("Opacity", 1);
    Style _style, _applied;

    public VisualElement() => Behaviors = new ElementCollection<Behavior>(this, 2);

    public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
    public double WidthRequest { get => (double)GetValue(WidthRequestProperty); set => SetValue(WidthRequestProperty, value); }
    public double HeightRequest { get => (double)GetValue(HeightRequestProperty); set => SetValue(HeightRequestProperty, value); }
    public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
    public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
    /// <summary>
    /// A plain property here with no MinimumHeightRequestProperty, unlike Xamarin.Forms, where it
    /// is bindable, so style setters and bindings cannot reach it.
    /// </summary>
    public double MinimumHeightRequest { get; set; } = -1;
    public IList<Behavior> Behaviors { get; }
    public IList<DataTrigger> Triggers { get; } = new List<DataTrigger>();
    public INavigation Navigation => (INavigation)Up().FirstOrDefault(e => e is NavigationPage);

    public Style Style { get => _style; set { _style = value; Restyle(); } }

    /// <summary>
    /// This always reports success and moves no focus, while Xamarin.Forms returns whether focus
    /// was actually taken.
    /// </summary>
    public bool Focus() => true;

    // An explicit Style wins over the implicit one (keyed by the exact type's full name).
    internal override void Restyle()
    {
        var style = _style ?? ResourceDictionary.Find(Up(), GetType().FullName) as Style;
        if (style == _applied) return;
        Each(_applied, s => Reset(s.Property, 1));
        Each(_applied = style, s => Set(s.Property, s.Value, 1, false));
    }

    static void Each(Style style, Action<Setter> action)
    {
        if (style == null) return;
        Each(style.BasedOn, action);
        foreach (var setter in style.Setters.Where(s => s.Property != null && s.TargetName == null)) action(setter);
    }
}

public class View : VisualElement
{
    public static readonly BindableProperty MarginProperty = Of<Thickness>("Margin"), VerticalOptionsProperty = Of<LayoutOptions>("VerticalOptions", LayoutOptions.Fill);

    public View() => GestureRecognizers = new ElementCollection<TapGestureRecognizer>(this, 2);

    public Thickness Margin { get => (Thickness)GetValue(MarginProperty); set => SetValue(MarginProperty, value); }
    public LayoutOptions VerticalOptions { get => (LayoutOptions)GetValue(VerticalOptionsProperty); set => SetValue(VerticalOptionsProperty, value); }
    public LayoutOptions HorizontalOptions { get; set; } = LayoutOptions.Fill;
    public IList<TapGestureRecognizer> GestureRecognizers { get; }
}

public abstract class Behavior : BindableObject
{
    protected internal virtual void OnAttachedTo(BindableObject bindable) { }
    protected internal virtual void OnDetachingFrom(BindableObject bindable) { }
}

public abstract class Behavior<T> : Behavior where T : BindableObject
{
    protected internal override void OnAttachedTo(BindableObject bindable) => OnAttachedTo((T)bindable);
    protected internal override void OnDetachingFrom(BindableObject bindable) => OnDetachingFrom((T)bindable);

    protected virtual void OnAttachedTo(T bindable) { }
    protected virtual void OnDetachingFrom(T bindable) { }
}

public class RoutingEffect
{
    /// <summary>
    /// The effect id is ignored here, while Xamarin.Forms resolves it to a registered platform
    /// effect.
    /// </summary>
    protected RoutingEffect(string effectId) { }
}
