// Stand-in for Xamarin.Forms (no screen): the controls: values, events and commands; nothing is drawn.
namespace Xamarin.Forms;

[ContentProperty("Text")]
public class Label : View
{
    public static readonly BindableProperty TextProperty = Of<string>("Text"), TextColorProperty = Of<Color>("TextColor", Color.Default), FontSizeProperty = Of<double>("FontSize", -1),
        HorizontalTextAlignmentProperty = Of<TextAlignment>("HorizontalTextAlignment"), VerticalTextAlignmentProperty = Of<TextAlignment>("VerticalTextAlignment");

    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
    public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }
    public FontAttributes FontAttributes { get; set; }
    public string FontFamily { get; set; }
}

public class Button : View
{
    public static readonly BindableProperty CommandProperty = Of<ICommand>("Command"), CommandParameterProperty = Of<object>("CommandParameter"), CornerRadiusProperty = Of<int>("CornerRadius", -1);

    public event EventHandler Clicked;

    public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
    public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
    public int CornerRadius { get => (int)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
    public string Text { get; set; }
    public string FontFamily { get; set; }
    public ImageSource ImageSource { get; set; }
    public FileImageSource Image { get; set; }

    public void SendClicked()
    {
        if (!IsEnabled) return;
        Run(Command, CommandParameter);
        Clicked?.Invoke(this, EventArgs.Empty);
    }
}

public class InputView : View
{
    public static readonly BindableProperty TextProperty = Of<string>("Text", null, BindingMode.TwoWay, (b, o, n) => ((InputView)b).TextChanged?.Invoke(b, new TextChangedEventArgs((string)o, (string)n))),
        KeyboardProperty = Of<Keyboard>("Keyboard", Keyboard.Default);

    public event EventHandler<TextChangedEventArgs> TextChanged;

    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public Keyboard Keyboard { get => (Keyboard)GetValue(KeyboardProperty); set => SetValue(KeyboardProperty, value); }
    public string Placeholder { get; set; }
    public bool IsReadOnly { get; set; }
}

public class Entry : InputView
{
    public event EventHandler Completed;

    public void SendCompleted() => Completed?.Invoke(this, EventArgs.Empty);
}

public class Editor : InputView { }

public class Switch : View
{
    public static readonly BindableProperty IsToggledProperty = Of<bool>("IsToggled", false, BindingMode.TwoWay, (b, o, n) => ((Switch)b).Toggled?.Invoke(b, new ToggledEventArgs((bool)n))),
        OnColorProperty = Of<Color>("OnColor"), ThumbColorProperty = Of<Color>("ThumbColor");

    public event EventHandler<ToggledEventArgs> Toggled;

    public bool IsToggled { get => (bool)GetValue(IsToggledProperty); set => SetValue(IsToggledProperty, value); }
}

public class Slider : View
{
    public static readonly BindableProperty ValueProperty = Of<double>("Value", 0, BindingMode.TwoWay, (b, o, n) => ((Slider)b).ValueChanged?.Invoke(b, new ValueChangedEventArgs((double)o, (double)n))),
        ThumbColorProperty = Of<Color>("ThumbColor"), MinimumTrackColorProperty = Of<Color>("MinimumTrackColor");

    public event EventHandler<ValueChangedEventArgs> ValueChanged;

    public double Value { get => (double)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
    public double Minimum { get; set; }
    public double Maximum { get; set; } = 1;
}

public class Picker : View
{
    public static readonly BindableProperty ItemsSourceProperty = Of<IList>("ItemsSource", null, BindingMode.OneWay, (b, o, n) => ((Picker)b)._sync.Set((IList)n)),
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

    public event EventHandler SelectedIndexChanged;

    public IList ItemsSource { get => (IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
    public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
    public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
    public IList<string> Items { get; } = new List<string>();
    public string Title { get; set; }

    void FromIndex()
    {
        SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
        var i = SelectedIndex;
        Sync(SelectedItemProperty, i < 0 || i >= Items.Count ? null : ItemsSource != null ? ItemsSource[i] : Items[i]);
    }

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

    public bool IsRunning { get => (bool)GetValue(IsRunningProperty); set => SetValue(IsRunningProperty, value); }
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
    public WebViewSource Source { get; set; }
}

public abstract class WebViewSource { }

public class HtmlWebViewSource : WebViewSource
{
    public string Html { get; set; }
}

public class UrlWebViewSource : WebViewSource
{
    public string Url { get; set; }
}

public class GestureRecognizer : Element { }

public class TapGestureRecognizer : GestureRecognizer
{
    public static readonly BindableProperty CommandProperty = Of<ICommand>("Command"), CommandParameterProperty = Of<object>("CommandParameter");

    public event EventHandler Tapped;

    public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
    public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

    public void SendTapped(View sender)
    {
        Run(Command, CommandParameter);
        Tapped?.Invoke(sender, EventArgs.Empty);
    }
}

public class SwipeItem : Element
{
    public static readonly BindableProperty CommandProperty = Of<ICommand>("Command"), CommandParameterProperty = Of<object>("CommandParameter");

    public event EventHandler Invoked;

    public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
    public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
    public string Text { get; set; }
    public Color BackgroundColor { get; set; }

    public void OnInvoked()
    {
        Run(Command, CommandParameter);
        Invoked?.Invoke(this, EventArgs.Empty);
    }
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
