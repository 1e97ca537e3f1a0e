/*
 * Builds a tooltip TextBlock naming the bound value's type, with special text for any type whose
 * full name contains "Person".
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Seltabex.Ui.Lib {
	public class ToolTipConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			UIElement tb = null;
			// A null value returns null, so no tooltip element is produced.
			if(value != null) {
				var t = value.GetType();
				var text = "Unknown (" + t + ")";
				// Matches the substring anywhere in the full type name, namespace included.
				if(t.ToString().Contains("Person"))
					text = "My custom person type";
				tb = new TextBlock {Text = text};
			}
			return tb;
		}

		public object ConvertBack(object o, Type t, object o2, CultureInfo ci) {
			return null;
		}
	}
}
