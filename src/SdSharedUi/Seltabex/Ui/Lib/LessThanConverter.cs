/*
 * Binding converter returning whether the value is less than the parameter, both read as ints.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Seltabex.Ui.Lib {
	public class LessThanConverter : IValueConverter {
		public object Convert(object value, Type type, object parameter, CultureInfo culture) {
			var param = ToInt(parameter);

			return ToInt(value) < param;
		}

		/// <summary>
		/// Only boxed ints convert; null, strings such as "5" and other types count as 0.
		/// </summary>
		private int ToInt(object obj) {
			try {
				return (int)obj;
			} catch {
				return 0;
			}
		}

		public object ConvertBack(object o, Type type, object parameter, CultureInfo culture) {
			throw new NotSupportedException();
		}
	}
}
