/*
 * Computes a width for a GridView ListView's last column: the list width minus the other columns,
 * or a fraction of the list width when the parameter is not an integer.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace Seltabex.Ui.Lib {
	public class ListViewWidthConverter : IValueConverter {
		public object Convert(object value, Type type, object parameter, CultureInfo culture) {

			if(value == null)
				return null;

			var list = value as ListView;
			var gridView = list.View as GridView;

			int gutter = 0;
			// An integer parameter is the minimum width; otherwise the last character is dropped
			// and the rest read as a factor, so "0.5*" on a 400-wide list returns 200.
			if(parameter != null && !int.TryParse(parameter.ToString(), out gutter)) {
				var s = parameter.ToString();
				var d = double.Parse(s.Substring(0,s.Length-1), CultureInfo.InvariantCulture);
				return list.ActualWidth * d;
			}
			double totalgridwidth = 0;
			// Stops one short of the end so the last column's own width is excluded.
			for(int i = 0; i < gridView.Columns.Count - 1; i++) {
				totalgridwidth = totalgridwidth + gridView.Columns[i].ActualWidth;
			}

			var availablewidth = list.ActualWidth - totalgridwidth;

			// With a 500-wide list, 350 in other columns and gutter 20, this returns 150.
			return availablewidth > gutter ? availablewidth : gutter;
		}

		public object ConvertBack(object o, Type type, object parameter, CultureInfo culture) {
			throw new NotSupportedException();
		}
	}
}
