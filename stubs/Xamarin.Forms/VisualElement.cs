// Stand-in for Xamarin.Forms (no screen): visual elements and views: stored values, styles, behaviors, effects.
namespace Xamarin.Forms;

public class VisualElement : Element
{
    public static readonly BindableProperty BackgroundColorProperty = Of<Color>("BackgroundColor", Color.Default), WidthRequestProperty = Of<double>("WidthRequest", -1),
        HeightRequestProperty = Of<double>("HeightRequest", -1), IsVisibleProperty = Of<bool>("IsVisible", true), IsEnabledProperty = Of<bool>("IsEnabled", true), OpacityProperty = Of<double>("Opacity", 1);
    ResourceDictionary _resources;
    Style _style, _applied;

    public VisualElement() => Behaviors = new ElementCollection<Behavior>(this, 2);

    public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
    public double WidthRequest { get => (double)GetValue(WidthRequestProperty); set => SetValue(WidthRequestProperty, value); }
    public double HeightRequest { get => (double)GetValue(HeightRequestProperty); set => SetValue(HeightRequestProperty, value); }
    public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
    public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
    public double MinimumHeightRequest { get; set; } = -1;
    public ResourceDictionary Resources { get => _resources ??= new(); set => _resources = value; }
    public IList<Behavior> Behaviors { get; }
    public IList<TriggerBase> Triggers { get; } = new List<TriggerBase>();
    public bool IsFocused { get; private set; }
    public INavigation Navigation => (INavigation)FindUp(e => e is NavigationPage);

    public Style Style { get => _style; set { _style = value; Restyle(); } }

    public bool Focus() => IsFocused = true;

    internal override ResourceDictionary OwnResources => _resources;

    // An explicit Style wins over the implicit one (keyed by the exact type's full name).
    internal override void Restyle()
    {
        var style = _style ?? (TryGetResource(GetType().FullName, out var found) ? found as Style : null);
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

    public View() => GestureRecognizers = new ElementCollection<GestureRecognizer>(this, 2);

    public Thickness Margin { get => (Thickness)GetValue(MarginProperty); set => SetValue(MarginProperty, value); }
    public LayoutOptions VerticalOptions { get => (LayoutOptions)GetValue(VerticalOptionsProperty); set => SetValue(VerticalOptionsProperty, value); }
    public LayoutOptions HorizontalOptions { get; set; } = LayoutOptions.Fill;
    public IList<GestureRecognizer> GestureRecognizers { get; }
}

public abstract class Behavior : BindableObject
{
    internal void AttachTo(BindableObject bindable) => OnAttachedTo(bindable);
    internal void DetachFrom(BindableObject bindable) => OnDetachingFrom(bindable);

    protected virtual void OnAttachedTo(BindableObject bindable) { }
    protected virtual void OnDetachingFrom(BindableObject bindable) { }
}

public abstract class Behavior<T> : Behavior where T : BindableObject
{
    protected override void OnAttachedTo(BindableObject bindable) => OnAttachedTo((T)bindable);
    protected override void OnDetachingFrom(BindableObject bindable) => OnDetachingFrom((T)bindable);

    protected virtual void OnAttachedTo(T bindable) { }
    protected virtual void OnDetachingFrom(T bindable) { }
}

public abstract class Effect
{
    public string ResolveId { get; private protected set; }
}

public class RoutingEffect : Effect
{
    protected RoutingEffect(string effectId) => ResolveId = effectId;
}
