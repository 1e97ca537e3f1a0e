/*
 * Picks a text colour for a score that may be wrapped in brackets: DarkRed below -100,
 * DarkGoldenrod below 0, Black up to 99, DarkGreen from 100.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Seltabex.Ui.Lib {
	public class ThreatItemScoreForegroundConverter : IValueConverter {
		public object Convert(object value, Type type, object parameter, CultureInfo culture) {
			// Brackets are trimmed first, so "[-5]" parses to -5 and gives DarkGoldenrod; text
			// that still fails to parse is Black.
			if(int.TryParse(value.ToString().Trim(new[] {'[', ']'}), out int score)) {
				if(score < -100) {
					return Brushes.DarkRed;
				}
				if(score < 0) {
					return Brushes.DarkGoldenrod;
				}
				if(score < 100) {
					return Brushes.Black;
				}
				return Brushes.DarkGreen;
			}
			return Brushes.Black;
		}

		public object ConvertBack(object o, Type type, object parameter, CultureInfo culture) {
			throw new NotSupportedException();
		}
	}
}
