// Stand-in for Xamarin.Forms (no screen): resources, styles, templates; triggers and visual states are only kept.
namespace Xamarin.Forms;

public class ResourceDictionary
{
    readonly Dictionary<string, object> _values = new();

    public ICollection<ResourceDictionary> MergedDictionaries { get; } = new List<ResourceDictionary>();
    public Uri Source { get; set; }

    public object this[string index]
    {
        get => TryGetValue(index, out var value) ? value : throw new KeyNotFoundException($"The resource '{index}' is not present in the dictionary.");
        set => _values[index] = value;
    }

    public void Add(string key, object value) => _values[key] = value;
    public void Add(Style style) => _values[style.TargetType.FullName] = style;
    public bool ContainsKey(string key) => _values.ContainsKey(key);

    public bool TryGetValue(string key, out object value)
    {
        if (_values.TryGetValue(key, out value)) return true;
        foreach (var merged in MergedDictionaries.Reverse())
            if (merged.TryGetValue(key, out value)) return true;
        return false;
    }
}

[ContentProperty("Setters")]
public sealed class Style([Parameter("TargetType")] Type targetType)
{
    public Type TargetType { get; } = targetType;
    public Style BasedOn { get; set; }
    public IList<Setter> Setters { get; } = new List<Setter>();
}

[ContentProperty("Value")]
public sealed class Setter
{
    public BindableProperty Property { get; set; }
    public object Value { get; set; }
    public string TargetName { get; set; }
}

public abstract class TriggerBase(Type targetType) : BindableObject
{
    public Type TargetType { get; } = targetType;
    public IList<Setter> Setters { get; } = new List<Setter>();
}

[ContentProperty("Setters")]
public sealed class DataTrigger([Parameter("TargetType")] Type targetType) : TriggerBase(targetType)
{
    public BindingBase Binding { get; set; }
    public object Value { get; set; }
}

public static class VisualStateManager
{
    public static readonly BindableProperty VisualStateGroupsProperty = BindableProperty.CreateAttached("VisualStateGroups", typeof(VisualStateGroupList), typeof(VisualElement), defaultValueCreator: b => new VisualStateGroupList());

    public static void SetVisualStateGroups(VisualElement visualElement, VisualStateGroupList value) => visualElement.SetValue(VisualStateGroupsProperty, value);
}

public class VisualStateGroupList : List<VisualStateGroup> { }

[ContentProperty("States")]
public sealed class VisualStateGroup
{
    public string Name { get; set; }
    public IList<VisualState> States { get; } = new List<VisualState>();
}

[ContentProperty("Setters")]
public sealed class VisualState
{
    public string Name { get; set; }
    public IList<Setter> Setters { get; } = new List<Setter>();
}

public class ElementTemplate
{
    internal ElementTemplate(Func<object> loadTemplate = null) => LoadTemplate = loadTemplate;

    public Func<object> LoadTemplate { get; set; }

    public object CreateContent() => LoadTemplate?.Invoke();
}

public class DataTemplate : ElementTemplate
{
    public DataTemplate() { }
    public DataTemplate(Type type) : base(() => Activator.CreateInstance(type)) { }
    public DataTemplate(Func<object> loadTemplate) : base(loadTemplate) { }
}

public class ControlTemplate : ElementTemplate
{
    public ControlTemplate() { }
    public ControlTemplate(Func<object> createTemplate) : base(createTemplate) { }
}
