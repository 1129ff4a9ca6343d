// Stand-in for Xamarin.Forms.DataGrid: the grid: per item a row (horizontal StackLayout, the item its BindingContext) of labels bound to the columns.
namespace Xamarin.Forms.DataGrid
{
    public class NGDataGrid : View
    {
        public static readonly BindableProperty ColumnsProperty = BindableProperty.Create(nameof(Columns), typeof(List<DataGridColumn>), typeof(NGDataGrid),
            propertyChanged: (b, o, n) => ((NGDataGrid)b).Rebuild(), defaultValueCreator: b => new List<DataGridColumn>());
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(NGDataGrid),
            propertyChanged: (b, o, n) => ((NGDataGrid)b).Follow(o as INotifyCollectionChanged, n as INotifyCollectionChanged));
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(NGDataGrid), null, BindingMode.TwoWay);

        public List<DataGridColumn> Columns { get => (List<DataGridColumn>)GetValue(ColumnsProperty); set => SetValue(ColumnsProperty, value); }
        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public SelectionMode SelectionMode { get; set; } = SelectionMode.Single;
        public IColorProvider RowsBackgroundColorPalette { get; set; }

        private void Follow(INotifyCollectionChanged oldItems, INotifyCollectionChanged newItems)
        {
            if (oldItems != null)
                oldItems.CollectionChanged -= OnCollectionChanged;
            if (newItems != null)
                newItems.CollectionChanged += OnCollectionChanged;
            Rebuild();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Rebuild();

        private void Rebuild()
        {
            foreach (var row in LogicalChildren.ToList())
                RemoveLogicalChild(row);
            var index = 0;
            foreach (var item in ItemsSource ?? Array.Empty<object>())
            {
                var row = new StackLayout { Orientation = StackOrientation.Horizontal, BindingContext = item, BackgroundColor = RowsBackgroundColorPalette?.GetColor(index++, item) ?? Color.Default };
                foreach (var column in Columns ?? new List<DataGridColumn>())
                {
                    var cell = new Label();
                    cell.SetBinding(Label.TextProperty, column.PropertyName);
                    row.Children.Add(cell);
                }
                AddLogicalChild(row);
            }
        }
    }
}
