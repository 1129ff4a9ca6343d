// Stand-in for Xamarin.Forms.DataGrid: what gives each row its background colour.
namespace Xamarin.Forms.DataGrid
{
    public interface IColorProvider
    {
        Color GetColor(int rowIndex, object item);
    }
}
