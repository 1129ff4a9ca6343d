// Stand-in for Xamarin.Forms (no screen): the element tree: parents, logical children, resources and names.
namespace Xamarin.Forms;

public abstract class Element : BindableObject
{
    readonly List<Element> _kids = new(), _hidden = new();
    Element _parent;
    internal ResourceDictionary _resources;

    // A new parent re-applies implicit styles, the inherited BindingContext and the bindings of the branch.
    public Element Parent
    {
        get => _parent;
        set
        {
            if (_parent == value) return;
            _parent = value;
            Refresh();
            OnParentSet();
        }
    }

    public IReadOnlyList<Element> LogicalChildren => _kids;
    public string StyleId { get; set; }
    /// <summary>
    /// The list takes only RoutingEffect, where Xamarin.Forms takes any Effect, and nothing here
    /// attaches the effects.
    /// </summary>
    public IList<RoutingEffect> Effects { get; } = new List<RoutingEffect>();
    public ResourceDictionary Resources { get => _resources ??= new(); set => _resources = value; }

    public void AddLogicalChild(Element element) => Adopt(element);
    public void RemoveLogicalChild(Element element) => Drop(element);
    public object FindByName(string name) => Up().Select(Internals.NameScope.GetNameScope).FirstOrDefault(s => s != null)?.FindByName(name);

    protected virtual void OnParentSet() { }

    internal virtual void Restyle() { }
    internal IEnumerable<Element> Descendants() => _kids.SelectMany(k => k.Descendants().Prepend(k));

    internal IEnumerable<Element> Up()
    {
        for (var e = this; e != null; e = e._parent) yield return e;
    }

    internal void Adopt(Element child, bool logical = true, int index = -1)
    {
        if (child == null) return;
        var list = logical ? _kids : _hidden;
        list.Insert(index < 0 || index > list.Count ? list.Count : index, child);
        child.Parent = this;
    }

    internal void Drop(Element child)
    {
        if (child != null && (_kids.Remove(child) | _hidden.Remove(child)) && child.Parent == this) child.Parent = null;
    }

    internal void Swap<T>(ref T field, T value) where T : Element
    {
        Drop(field);
        Adopt(field = value);
    }

    internal override void Propagate(object context)
    {
        foreach (var k in All) k.Inherit(context);
    }

    Element[] All => [.. _kids, .. _hidden];

    void Refresh()
    {
        Restyle();
        _inherited = _parent?.BindingContext;
        ApplyBindings(true);
        ContextCheck();
        foreach (var k in All) k.Refresh();
    }
}

public static class NameScopeExtensions
{
    public static T FindByName<T>(this Element element, string name) => (T)element.FindByName(name);
}

// Parents its items (mode 0: logical, in order; 1: logical, appended; 2: not logical) or attaches behaviors.
public class ElementCollection<T> : ObservableCollection<T> where T : BindableObject
{
    readonly int _mode;
    BindableObject _owner;

    internal ElementCollection(BindableObject owner, int mode = 0) => (_owner, _mode) = (owner, mode);

    internal BindableObject Owner
    {
        set
        {
            _owner = value;
            foreach (var item in this) On(item, -1);
        }
    }

    protected override void InsertItem(int index, T item)
    {
        base.InsertItem(index, item);
        On(item, index);
    }

    protected override void SetItem(int index, T item)
    {
        Off(this[index]);
        base.SetItem(index, item);
        On(item, index);
    }

    protected override void RemoveItem(int index)
    {
        Off(this[index]);
        base.RemoveItem(index);
    }

    protected override void ClearItems()
    {
        foreach (var item in this) Off(item);
        base.ClearItems();
    }

    void On(T item, int index)
    {
        if (item is Behavior b) b.OnAttachedTo(_owner);
        else (_owner as Element)?.Adopt(item as Element, _mode < 2, _mode == 0 ? index : -1);
    }

    void Off(T item)
    {
        if (item is Behavior b) b.OnDetachingFrom(_owner);
        else (_owner as Element)?.Drop(item as Element);
    }
}

// Follows an items source and rebuilds on any collection change.
internal sealed class ItemsSync(Action rebuild)
{
    IEnumerable _source;

    public void Set(IEnumerable source)
    {
        if (_source is INotifyCollectionChanged old) old.CollectionChanged -= Changed;
        if ((_source = source) is INotifyCollectionChanged now) now.CollectionChanged += Changed;
        rebuild();
    }

    public static T Make<T>(ElementTemplate template, object item, Func<object, T> fallback) where T : BindableObject
    {
        var view = template?.CreateContent() as T ?? fallback(item);
        view.BindingContext = item;
        return view;
    }

    void Changed(object sender, NotifyCollectionChangedEventArgs e) => rebuild();
}
