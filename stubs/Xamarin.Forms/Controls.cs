// Stand-in for Xamarin.Forms (no screen): the controls: values, events and commands; nothing is drawn.
namespace Xamarin.Forms;

[ContentProperty("Text")]
public class Label : View
{
    public static readonly BindableProperty TextProperty = Of<string>("Text"), TextColorProperty = Of<Color>("TextColor", Color.Default), FontSizeProperty = Of<double>("FontSize", -1),
        HorizontalTextAlignmentProperty = Of<TextAlignment>("HorizontalTextAlignment"), VerticalTextAlignmentProperty = Of<TextAlignment>("VerticalTextAlignment");

    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }
    public FontAttributes FontAttributes { get; set; }
    public string FontFamily { get; set; }
}

public class Button : View
{
    public static readonly BindableProperty CommandProperty = Cmd, CommandParameterProperty = Arg, CornerRadiusProperty = Of<int>("CornerRadius", -1);

    public event EventHandler Clicked;

    public string Text { get; set; }
    public string FontFamily { get; set; }
    public ImageSource ImageSource { get; set; }
    public FileImageSource Image { get; set; }

    public void SendClicked()
    {
        if (!IsEnabled) return;
        RunCommand();
        Clicked?.Invoke(this, EventArgs.Empty);
    }
}

public class InputView : View
{
    public static readonly BindableProperty TextProperty = Of<string>("Text", null, BindingMode.TwoWay), KeyboardProperty = Of<Keyboard>("Keyboard", Keyboard.Default);

    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public Keyboard Keyboard { get => (Keyboard)GetValue(KeyboardProperty); set => SetValue(KeyboardProperty, value); }
    public string Placeholder { get; set; }
    public bool IsReadOnly { get; set; }
}

// Completed is never raised: nothing types Enter without a screen.
public class Entry : InputView
{
    public event EventHandler Completed { add { } remove { } }
}

public class Editor : InputView { }

public class Switch : View
{
    public static readonly BindableProperty IsToggledProperty = Of<bool>("IsToggled", false, BindingMode.TwoWay), OnColorProperty = Of<Color>("OnColor"), ThumbColorProperty = Of<Color>("ThumbColor");

    public bool IsToggled { get => (bool)GetValue(IsToggledProperty); set => SetValue(IsToggledProperty, value); }
}

public class Slider : View
{
    /// <summary>
    /// Unlike Xamarin.Forms, Value is not clamped to Minimum and Maximum, which are plain
    /// properties here.
    /// </summary>
    public static readonly BindableProperty ValueProperty = Of<double>("Value", 0, BindingMode.TwoWay, (b, o, n) => ((Slider)b).ValueChanged?.Invoke(b, new ValueChangedEventArgs((double)n))),
        ThumbColorProperty = Of<Color>("ThumbColor"), MinimumTrackColorProperty = Of<Color>("MinimumTrackColor");

    public event EventHandler<ValueChangedEventArgs> ValueChanged;

    public double Value { get => (double)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
    public double Minimum { get; set; }
    public double Maximum { get; set; } = 1;
}

public class Picker : View
{
    public static readonly BindableProperty ItemsSourceProperty = Of<IList>("ItemsSource", changed: (b, o, n) => ((Picker)b)._sync.Set((IList)n)),
        SelectedIndexProperty = Of<int>("SelectedIndex", -1, BindingMode.TwoWay, (b, o, n) => ((Picker)b).FromIndex()),
        SelectedItemProperty = Of<object>("SelectedItem", null, BindingMode.TwoWay, (b, o, n) => ((Picker)b).FromItem());
    readonly ItemsSync _sync;
    bool _syncing;

    public Picker() => _sync = new ItemsSync(() =>
    {
        Items.Clear();
        foreach (var item in ItemsSource ?? Array.Empty<object>()) Items.Add(item?.ToString());
        FromItem();
    });

    public IList ItemsSource { get => (IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
    public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
    public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
    public IList<string> Items { get; } = new List<string>();
    public string Title { get; set; }

    /// <summary>
    /// An index outside the items gives a null SelectedItem, while SelectedIndex keeps the value as
    /// set; Xamarin.Forms clamps SelectedIndex to the range -1 to Items.Count - 1.
    /// </summary>
    void FromIndex() => Sync(SelectedItemProperty, SelectedIndex is var i && i >= 0 && i < Items.Count ? ItemsSource != null ? ItemsSource[i] : Items[i] : null);

    void FromItem() => Sync(SelectedIndexProperty, ItemsSource?.IndexOf(SelectedItem) ?? Items.IndexOf(SelectedItem as string));

    void Sync(BindableProperty p, object value)
    {
        if (_syncing) return;
        _syncing = true;
        Set(p, value, 2, true);
        _syncing = false;
    }
}

public class ActivityIndicator : View
{
    public static readonly BindableProperty IsRunningProperty = Of<bool>("IsRunning");

    public Color Color { get; set; }
}

public class BoxView : View
{
    public Color Color { get; set; }
}

public class Image : View
{
    public ImageSource Source { get; set; }
}

public class WebView : View
{
    public HtmlWebViewSource Source { get; set; }
}

public class HtmlWebViewSource
{
    public string Html { get; set; }
}

public class TapGestureRecognizer : Element
{
    public static readonly BindableProperty CommandProperty = Cmd, CommandParameterProperty = Arg;

    /// <summary>
    /// Only the command runs; this stub has no Tapped event, which Xamarin.Forms also raises.
    /// </summary>
    public void SendTapped(View sender) => RunCommand();
}

public class SwipeItem : Element
{
    public static readonly BindableProperty CommandProperty = Cmd, CommandParameterProperty = Arg;

    public string Text { get; set; }
    public Color BackgroundColor { get; set; }

    /// <summary>
    /// Only the command runs; this stub has no Invoked event, which Xamarin.Forms also raises.
    /// </summary>
    public void OnInvoked() => RunCommand();
}

public static class AutomationProperties
{
    public static readonly BindableProperty NameProperty = BindableObject.Of<string>("Name"), HelpTextProperty = BindableObject.Of<string>("HelpText"),
        IsInAccessibleTreeProperty = BindableObject.Of<bool?>("IsInAccessibleTree"), LabeledByProperty = BindableObject.Of<VisualElement>("LabeledBy");

    public static string GetName(BindableObject bindable) => (string)bindable.GetValue(NameProperty);
    public static void SetName(BindableObject bindable, string value) => bindable.SetValue(NameProperty, value);
    public static void SetIsInAccessibleTree(BindableObject bindable, bool? value) => bindable.SetValue(IsInAccessibleTreeProperty, value);
    public static void SetLabeledBy(BindableObject bindable, VisualElement value) => bindable.SetValue(LabeledByProperty, value);
}
