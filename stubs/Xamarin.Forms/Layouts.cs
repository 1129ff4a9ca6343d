// Stand-in for Xamarin.Forms (no screen): layouts and content views: children and attached values, never measured.
namespace Xamarin.Forms;

public abstract class Layout : View
{
    public static readonly BindableProperty PaddingProperty = Of<Thickness>("Padding");

    public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
}

[ContentProperty("Children")]
public abstract class Layout<T> : Layout where T : View
{
    protected Layout() => Children = new ElementCollection<T>(this);

    public IList<T> Children { get; }
}

public class StackLayout : Layout<View>
{
    public StackOrientation Orientation { get; set; }
}

public class AbsoluteLayout : Layout<View>
{
    public static readonly BindableProperty LayoutBoundsProperty = Of<Rectangle>("LayoutBounds"), LayoutFlagsProperty = Of<AbsoluteLayoutFlags>("LayoutFlags");

    public static void SetLayoutBounds(BindableObject bindable, Rectangle bounds) => bindable.SetValue(LayoutBoundsProperty, bounds);
    public static void SetLayoutFlags(BindableObject bindable, AbsoluteLayoutFlags flags) => bindable.SetValue(LayoutFlagsProperty, flags);
}

public class Grid : Layout<View>
{
    public static readonly BindableProperty RowProperty = Of<int>("Row"), ColumnProperty = Of<int>("Column"), RowSpanProperty = Of<int>("RowSpan", 1), ColumnSpanProperty = Of<int>("ColumnSpan", 1);

    public RowDefinitionCollection RowDefinitions { get; set; } = new();
    public ColumnDefinitionCollection ColumnDefinitions { get; set; } = new();
    public double RowSpacing { get; set; } = 6;
    public double ColumnSpacing { get; set; } = 6;

    public static void SetRow(BindableObject bindable, int value) => bindable.SetValue(RowProperty, value);
    public static void SetColumn(BindableObject bindable, int value) => bindable.SetValue(ColumnProperty, value);
    public static void SetRowSpan(BindableObject bindable, int value) => bindable.SetValue(RowSpanProperty, value);
    public static void SetColumnSpan(BindableObject bindable, int value) => bindable.SetValue(ColumnSpanProperty, value);
}

// Real XF has Grid.IGridList<View>.Add(view, left, top); an extension keeps one Children property.
public static class GridChildrenExtensions
{
    public static void Add(this IList<View> children, View view, int left, int top)
    {
        Grid.SetColumn(view, left);
        Grid.SetRow(view, top);
        children.Add(view);
    }
}

public sealed class RowDefinition
{
    public GridLength Height { get; set; } = GridLength.Star;
}

public sealed class ColumnDefinition
{
    public GridLength Width { get; set; } = GridLength.Star;
}

public sealed class RowDefinitionCollection : List<RowDefinition> { }

public sealed class ColumnDefinitionCollection : List<ColumnDefinition> { }

public class TemplatedView : Layout
{
    internal Element _root;
    ControlTemplate _template;

    // Builds the content at once, with this view as its parent (and TemplatedParent).
    public ControlTemplate ControlTemplate
    {
        get => _template;
        set => Swap(ref _root, (_template = value)?.CreateContent() as Element);
    }
}

[ContentProperty("Content")]
public class ContentView : TemplatedView
{
    View _content;

    public View Content { get => _content; set => Swap(ref _content, value); }
}

/// <summary>
/// Unlike Xamarin.Forms, where ScrollView derives from Layout, this one is a ContentView, so it
/// also takes a ControlTemplate; nothing here scrolls.
/// </summary>
public class ScrollView : ContentView { }

public class Frame : ContentView
{
    /// <summary>
    /// Padding starts at zero here, while a Xamarin.Forms Frame starts with 20 on each side.
    /// </summary>
    public static readonly BindableProperty BorderColorProperty = Of<Color>("BorderColor", Color.Default), CornerRadiusProperty = Of<float>("CornerRadius", -1);

    public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
    public float CornerRadius { get => (float)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
    public bool HasShadow { get; set; } = true;
}

public class SwipeView : ContentView
{
    SwipeItems _left;

    public SwipeView() => LeftItems = new SwipeItems();

    public SwipeItems LeftItems
    {
        get => _left;
        set => (_left = value).Owner = this;
    }

    /// <summary>
    /// The body is empty here; Xamarin.Forms opens the swipe items on the given side.
    /// </summary>
    public void Open(OpenSwipeItem openSwipeItem) { }
}

public class SwipeItems() : ElementCollection<SwipeItem>(null, 1);

public static class BindableLayout
{
    static readonly System.Runtime.CompilerServices.ConditionalWeakTable<BindableObject, ItemsSync> _syncs = new();

    public static readonly BindableProperty ItemsSourceProperty = BindableObject.Of<IEnumerable>("ItemsSource", changed: (b, o, n) => Sync(b).Set((IEnumerable)n)),
        ItemTemplateProperty = BindableObject.Of<DataTemplate>("ItemTemplate", changed: (b, o, n) => Sync(b).Set(GetItemsSource(b)));

    public static IEnumerable GetItemsSource(BindableObject b) => (IEnumerable)b.GetValue(ItemsSourceProperty);

    static ItemsSync Sync(BindableObject b) => _syncs.GetValue(b, layout => new ItemsSync(() =>
    {
        var children = ((Layout<View>)layout).Children;
        children.Clear();
        foreach (var item in GetItemsSource(layout) ?? Array.Empty<object>())
            children.Add(ItemsSync.Make<View>((DataTemplate)layout.GetValue(ItemTemplateProperty), item, i => new Label { Text = i?.ToString() }));
    }));
}

[ContentProperty("Content")]
public class RadioButton : TemplatedView
{
    public static readonly BindableProperty IsCheckedProperty = Of<bool>("IsChecked", false, BindingMode.TwoWay, (b, o, n) => ((RadioButton)b).Checked((bool)n));

    public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
    public object Value { get; set; }
    public object Content { get; set; }
    public string GroupName { get; set; }

    protected override void OnParentSet()
    {
        base.OnParentSet();
        if (Value != null && Group() is { } g && Equals(g.GetValue(RadioButtonGroup.SelectedValueProperty), Value)) IsChecked = true;
    }

    internal bool In(BindableObject layout) => GroupName == null || GroupName == RadioButtonGroup.GetGroupName(layout);

    Element Group() => Parent?.Up().FirstOrDefault(e => RadioButtonGroup.GetGroupName(e) != null && In(e));

    // Checking one sets its group's SelectedValue and unchecks the others.
    void Checked(bool value)
    {
        if (!value) return;
        var scope = Group();
        scope?.SetValue(RadioButtonGroup.SelectedValueProperty, Value);
        scope ??= Up().First(e => e.Parent == null || RadioButtonGroup.GetGroupName(e) != null);
        foreach (var r in scope.Descendants().OfType<RadioButton>().Where(r => r != this && r.GroupName == GroupName)) r.IsChecked = false;
    }
}

public static class RadioButtonGroup
{
    public static readonly BindableProperty GroupNameProperty = BindableObject.Of<string>("GroupName"), SelectedValueProperty = BindableObject.Of<object>("SelectedValue", null, BindingMode.TwoWay,
        (b, o, n) => { foreach (var r in ((Element)b).Descendants().OfType<RadioButton>().Where(r => r.Value != null && Equals(r.Value, n) && r.In(b))) r.IsChecked = true; });

    public static string GetGroupName(BindableObject b) => (string)b.GetValue(GroupNameProperty);
}
