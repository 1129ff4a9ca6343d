// Stand-in for Xamarin.Forms.DataGrid: a column: its title and the item property it shows.
namespace Xamarin.Forms.DataGrid
{
    public class DataGridColumn : BindableObject
    {
        public string Title { get; set; }
        public string PropertyName { get; set; }
    }
}
