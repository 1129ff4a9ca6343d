// Stand-in for Xamarin.Forms.DataGrid: row colours, taken in turn.
namespace Xamarin.Forms.DataGrid
{
    public class PaletteCollection : List<Color>, IColorProvider
    {
        public Color GetColor(int rowIndex, object item) => Count > 0 ? this[rowIndex % Count] : Color.Default;
    }
}
