/*
 * Builds data grid columns from a collection of field descriptors. Each descriptor's name serves
 * as both the column title and the bound property, with an optional PlotNumber column placed
 * first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.DataGrid;

namespace BelneRel.XF.Converters
{
    public class TreeFieldToDataGridColumnConverter : IValueConverter
    {
        public bool PlotNumber { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var columns = new List<DataGridColumn>();
            if (PlotNumber)
            {
                columns.Add(new DataGridColumn { Title = "PlotNumber", PropertyName = "PlotNumber" });
            }
            foreach (var item in value as IEnumerable ?? Array.Empty<object>())
            {
                // Read by reflection, so any item type with a string Field property works; a null
                // collection gives only the optional PlotNumber column.
                var field = (string)item.GetType().GetProperty("Field").GetValue(item);
                columns.Add(new DataGridColumn { Title = field, PropertyName = field });
            }
            return columns;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
