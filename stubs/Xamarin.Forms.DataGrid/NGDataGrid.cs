// Stand-in for Xamarin.Forms.DataGrid: the grid: per item a row (horizontal StackLayout, the item its BindingContext) of labels bound to the columns.
using System.Collections;
using System.Collections.Specialized;

namespace Xamarin.Forms.DataGrid;

public class NGDataGrid : View
{
    public static readonly BindableProperty ColumnsProperty = BindableProperty.Create(nameof(Columns), typeof(List<DataGridColumn>), typeof(NGDataGrid),
            propertyChanged: (b, o, n) => ((NGDataGrid)b).Rebuild(), defaultValueCreator: b => new List<DataGridColumn>()),
        ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(NGDataGrid), propertyChanged: (b, o, n) => ((NGDataGrid)b).Follow(o, n)),
        SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(NGDataGrid));

    public List<DataGridColumn> Columns { get => (List<DataGridColumn>)GetValue(ColumnsProperty); set => SetValue(ColumnsProperty, value); }
    public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
    public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
    /// <summary>
    /// Nothing reads SelectionMode and no tap sets SelectedItem in this stub, unlike the real grid,
    /// which selects rows.
    /// </summary>
    public SelectionMode SelectionMode { get; set; }
    public PaletteCollection RowsBackgroundColorPalette { get; set; }

    void Follow(object oldItems, object newItems)
    {
        if (oldItems is INotifyCollectionChanged o)
            o.CollectionChanged -= OnCollectionChanged;
        if (newItems is INotifyCollectionChanged n)
            n.CollectionChanged += OnCollectionChanged;
        Rebuild();
    }

    void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Rebuild();

    void Rebuild()
    {
        foreach (var row in LogicalChildren.ToList())
            RemoveLogicalChild(row);
        var index = 0;
        foreach (var item in ItemsSource ?? Array.Empty<object>())
        {
            var row = new StackLayout { Orientation = StackOrientation.Horizontal, BindingContext = item, BackgroundColor = RowsBackgroundColorPalette?.GetColor(index++) ?? Color.Default };
            foreach (var column in Columns ?? [])
            {
                var cell = new Label();
                cell.SetBinding(Label.TextProperty, column.PropertyName);
                row.Children.Add(cell);
            }
            AddLogicalChild(row);
        }
    }
}

// A column: its title and the item property it shows.
public class DataGridColumn
{
    /// <summary>
    /// Title is never shown, since this stub draws no header row; Xamarin.Forms.DataGrid shows
    /// column titles in its header.
    /// </summary>
    public string Title { get; set; }
    public string PropertyName { get; set; }
}

// Row colours, taken in turn.
public class PaletteCollection : List<Color>
{
    public Color GetColor(int rowIndex) => Count > 0 ? this[rowIndex % Count] : Color.Default;
}
