// Stand-in for Xamarin.Forms (no screen): item lists (one cell or view per item, from the item template) and tables.
namespace Xamarin.Forms;

public abstract class ItemsView<T> : View where T : Element
{
    public static readonly BindableProperty ItemsSourceProperty = Of<IEnumerable>("ItemsSource", changed: (b, o, n) => ((ItemsView<T>)b)._sync.Set((IEnumerable)n)),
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
    public SelectionMode SelectionMode { get; set; } = SelectionMode.Single;
    public bool HasUnevenRows { get; set; }
}

public class CollectionView() : ItemsView<View>(i => new Label { Text = i?.ToString() })
{
    public SelectionMode SelectionMode { get; set; }
    public GridItemsLayout ItemsLayout { get; set; }
}

public class GridItemsLayout([Parameter("Orientation")] StackOrientation orientation)
{
    public StackOrientation Orientation { get; } = orientation;
}

public abstract class Cell : Element
{
    /// <summary>
    /// A plain property in this stub, unlike Xamarin.Forms, where Cell.IsEnabled is backed by the
    /// bindable IsEnabledProperty.
    /// </summary>
    public bool IsEnabled { get; set; } = true;

    public virtual void OnTapped()
    {
        if (Parent is ListView list && list.SelectionMode != SelectionMode.None) list.SelectedItem = BindingContext;
    }
}

public class TextCell : Cell
{
    public static readonly BindableProperty TextProperty = Of<string>("Text"), CommandProperty = Cmd, CommandParameterProperty = Arg;

    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    /// <summary>
    /// A plain property here, whereas Xamarin.Forms backs TextCell.TextColor with
    /// TextColorProperty.
    /// </summary>
    public Color TextColor { get; set; }

    public override void OnTapped()
    {
        base.OnTapped();
        RunCommand();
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
public class TableRoot : Element
{
    public void Add(TableSection section) => Adopt(section);
}

public class TableSection : Element
{
    public void Add(Cell cell) => Adopt(cell);
}
