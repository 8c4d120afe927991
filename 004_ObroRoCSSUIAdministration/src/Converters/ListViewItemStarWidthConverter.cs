/*
 * Value converter that turns a bound ListView into an equal share of its width for each GridView
 * column; ConvertBack always returns null.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;

namespace ObroRo.CSS.UI.Administration.Converters
{

    public class ListViewItemStarWidthConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType,
                              Object parameter, CultureInfo culture)
        {
            ListView listView = value as ListView;
            if (listView != null)
            {
                GridView grdView = listView.View as GridView;
                if (grdView != null)
                {
                    // Division is floating-point: a 400-wide list with 4 columns gives 100 - 5 =
                    // 95 per column.
                    return listView.ActualWidth / grdView.Columns.Count - 5;
                }
            }
            // Anything other than a ListView whose View is a GridView yields null.
            return null;
        }
        public Object ConvertBack(Object value, Type targetType,
                                  Object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
