/*
 * Turns a SolidColorBrush binding value into a darker copy by multiplying each channel with
 * DarkenBy; other values, or a null DarkenBy, pass through unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Seltabex.Ui.Lib {
	public class BrushDarkener : IValueConverter {
		public SolidColorBrush DarkenBy { get; set; }

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			if(value is SolidColorBrush toDark && DarkenBy != null) {
				return Mix(toDark, DarkenBy);
			}
			return value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}

		private SolidColorBrush Mix(SolidColorBrush a, SolidColorBrush b) {
			// (a*b+255)>>8 approximates a*b/255: 255 and 255 give 255, 128 and 255 give 128; both
			// alphas are dropped, so the result is opaque.
			return new SolidColorBrush(Color.FromRgb((byte)(a.Color.R * b.Color.R + 255 >> 8), (byte)(a.Color.G * b.Color.G + 255 >> 8), (byte)(a.Color.B * b.Color.B + 255 >> 8)));
		}
	}
}
