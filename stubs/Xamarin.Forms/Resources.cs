// Stand-in for Xamarin.Forms (no screen): resources, styles, templates; triggers and visual states are only kept.
namespace Xamarin.Forms;

public class ResourceDictionary
{
    readonly Dictionary<string, object> _values = new();

    public ICollection<ResourceDictionary> MergedDictionaries { get; } = new List<ResourceDictionary>();

    public object this[string index]
    {
        get => Get(index) ?? throw new KeyNotFoundException($"The resource '{index}' is not present in the dictionary.");
        set => _values[index] = value;
    }

    public void Add(string key, object value) => _values[key] = value;
    public void Add(Style style) => _values[style.TargetType.FullName] = style;
    /// <summary>
    /// A key stored with a null value reads as missing here (false, and the indexer throws), unlike
    /// Xamarin.Forms.
    /// </summary>
    public bool TryGetValue(string key, out object value) => (value = Get(key)) != null;

    // From the first of the chain (dictionaries, elements' resources, then the application's) that has the key.
    internal static object Find(IEnumerable<object> chain, string key) =>
        chain.Append(Application.Current).Select(o => (o as ResourceDictionary ?? (o as Element)?._resources)?.Get(key)).FirstOrDefault(x => x != null);

    object Get(string key) => _values.TryGetValue(key, out var v) ? v : MergedDictionaries.Reverse().Select(m => m.Get(key)).FirstOrDefault(x => x != null);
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

public sealed class DataTrigger(Type targetType)
{
    public Type TargetType { get; } = targetType;
    public Binding Binding { get; set; }
    public object Value { get; set; }
    public IList<Setter> Setters { get; } = new List<Setter>();
}

public static class VisualStateManager
{
    public static readonly BindableProperty VisualStateGroupsProperty = BindableObject.Of<VisualStateGroupList>("VisualStateGroups");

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

public abstract class ElementTemplate(Func<object> loadTemplate)
{
    public object CreateContent() => loadTemplate();
}

public class DataTemplate(Func<object> loadTemplate) : ElementTemplate(loadTemplate);

public class ControlTemplate(Func<object> createTemplate) : ElementTemplate(createTemplate);
