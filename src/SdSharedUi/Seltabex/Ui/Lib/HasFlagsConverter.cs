/*
 * Binding converter that yields true when every bit of a mask is set in an int value; the mask
 * comes from the binding parameter, else from the constructor.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Microsoft.Win32;

namespace Seltabex.Ui.Lib {
	public class HasFlagsConverter : IValueConverter {
		private int _hasflags;

		public HasFlagsConverter(object flags = null) {
			try {
				// Only a boxed int unboxes here; null or any other type leaves the mask at 0.
				_hasflags = (int)flags;
			} catch {
				_hasflags = 0;
			}
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			try {
				var  flag = _hasflags;
				if(parameter != null) {
					flag = (int)parameter;
				}
				// Value 6 with mask 4 gives true; mask 0 matches anything, and any failed cast
				// gives false.
				return ((int)value & flag) == flag;
			} catch {
				return false;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}
	}
}
