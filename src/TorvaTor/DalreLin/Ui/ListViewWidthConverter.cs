/*
 * Computes a column width from the ListView passed as value. A parameter that is not an integer is
 * read as a ratio with its last character dropped; for example, "0.25%" on a list 400 wide gives
 * 100.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace DalreLin.Ui
{
    public class ListViewWidthConverter : IValueConverter
    {
        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;

            ListView list = value as ListView;
            GridView gridView = list.View as GridView;
            int remaining = 0;

            // Otherwise the result is the list width minus all columns but the last, or the
            // integer parameter if that is larger. Width 500 with columns 100 and 150 before the
            // last gives 250, and parameter "300" gives 300. A null parameter keeps the minimum at
            // 0.
            if (parameter != null && !int.TryParse(parameter.ToString(), out remaining))
            {
                string percent = parameter.ToString();
                double ratio;
                ratio = Double.Parse(percent.Substring(0, percent.Length - 1), System.Globalization.CultureInfo.InvariantCulture);
                return list.ActualWidth * (ratio);
            }
            else
            {
                Double usedspace = 0;
                Double tempspace;
                for (int i = 0; i < gridView.Columns.Count - 1; i++)
                {
                    usedspace = usedspace + gridView.Columns[i].ActualWidth;
                }
                tempspace = list.ActualWidth - usedspace;
                if (tempspace > remaining)
                {
                    return tempspace;
                }
                return remaining;
            }
        }
        public object ConvertBack(object o, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
