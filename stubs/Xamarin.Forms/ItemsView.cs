// Stand-in for Xamarin.Forms (no screen): item lists (one cell or view per item, from the item template) and tables.
namespace Xamarin.Forms;

public abstract class ItemsView<T> : View where T : Element
{
    public static readonly BindableProperty ItemsSourceProperty = Of<IEnumerable>("ItemsSource", null, BindingMode.OneWay, (b, o, n) => ((ItemsView<T>)b)._sync.Set((IEnumerable)n)),
        SelectedItemProperty = Of<object>("SelectedItem", null, BindingMode.TwoWay);
    readonly ItemsSync _sync;
    DataTemplate _template;

    internal ItemsView(Func<object, T> fallback) => _sync = new ItemsSync(() =>
    {
        foreach (var c in LogicalChildren.ToArray()) Drop(c);
        foreach (var item in ItemsSource ?? Array.Empty<object>()) Adopt(ItemsSync.Make(_template, item, fallback));
    });

    public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
    public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }

    public DataTemplate ItemTemplate
    {
        get => _template;
        set
        {
            _template = value;
            _sync.Set(ItemsSource);
        }
    }
}

public class ListView() : ItemsView<Cell>(i => new TextCell { Text = i?.ToString() })
{
    public ListViewSelectionMode SelectionMode { get; set; } = ListViewSelectionMode.Single;
    public bool HasUnevenRows { get; set; }
}

public class CollectionView() : ItemsView<View>(i => new Label { Text = i?.ToString() })
{
    public SelectionMode SelectionMode { get; set; }
    public ItemsLayout ItemsLayout { get; set; }
}

public abstract class ItemsLayout([Parameter("Orientation")] ItemsLayoutOrientation orientation)
{
    public ItemsLayoutOrientation Orientation { get; } = orientation;
}

public class GridItemsLayout([Parameter("Orientation")] ItemsLayoutOrientation orientation) : ItemsLayout(orientation);

public abstract class Cell : Element
{
    public event EventHandler Tapped;

    public bool IsEnabled { get; set; } = true;

    public virtual void OnTapped()
    {
        if (Parent is ListView list && list.SelectionMode != ListViewSelectionMode.None) list.SelectedItem = BindingContext;
        Tapped?.Invoke(this, EventArgs.Empty);
    }
}

public class TextCell : Cell
{
    public static readonly BindableProperty TextProperty = Of<string>("Text"), CommandProperty = Of<ICommand>("Command"), CommandParameterProperty = Of<object>("CommandParameter");

    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
    public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
    public Color TextColor { get; set; }

    public override void OnTapped()
    {
        base.OnTapped();
        Run(Command, CommandParameter);
    }
}

public class EntryCell : Cell
{
    public static readonly BindableProperty TextProperty = Of<string>("Text", null, BindingMode.TwoWay);

    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public string Label { get; set; }
}

[ContentProperty("View")]
public class ViewCell : Cell
{
    View _view;

    public View View { get => _view; set => Swap(ref _view, value); }
}

[ContentProperty("Root")]
public class TableView : View
{
    TableRoot _root;

    public TableView() => Root = new TableRoot();

    public TableRoot Root { get => _root; set => Swap(ref _root, value); }
    public bool HasUnevenRows { get; set; }
}

// Unlike real XF, sections are elements (logical children of the table).
public abstract class TableSectionBase<T> : Element, ICollection<T> where T : Element
{
    public string Title { get; set; }
    public int Count => LogicalChildren.Count;
    public bool IsReadOnly => false;

    public void Add(T item) => Adopt(item);
    public bool Contains(T item) => LogicalChildren.Contains(item);
    public bool Remove(T item) => Drop(item);
    public void Clear() => this.ToList().ForEach(c => Drop(c));
    public void CopyTo(T[] array, int arrayIndex) => this.ToList().CopyTo(array, arrayIndex);
    public IEnumerator<T> GetEnumerator() => LogicalChildren.Cast<T>().GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

public class TableRoot : TableSectionBase<TableSection> { }

public class TableSection : TableSectionBase<Cell> { }
