/*
 * Picks a row background from an integer score: translucent brushes for below -100, -100 to -1 and
 * above 0, white for 0, transparent for non-numeric text.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Seltabex.Ui.Lib {
	public class ThreatItemScoreBackgroundConverter : IValueConverter {
		public object Convert(object value, Type type, object parameter, CultureInfo culture) {
			// The value's text is parsed as is, so unlike the foreground converter a bracketed
			// "[5]" fails and falls through to Transparent.
			if(int.TryParse(value.ToString(),out int score)) {
				if(score < -100) {
					// The eight-digit hex strings carry an alpha byte first, making these brushes
					// translucent.
					return new BrushConverter().ConvertFromString("#31FFB6C1") as SolidColorBrush;
				}
				if(score <= -1) {
					return new BrushConverter().ConvertFromString("#58FFD700") as SolidColorBrush;
				}
				if(score == 0) {
					return Brushes.White;
				}
				//score  > 0
				return new BrushConverter().ConvertFromString("#3290EE90") as SolidColorBrush;
			}
			return Brushes.Transparent;
		}

		public object ConvertBack(object o, Type type, object parameter, CultureInfo culture) {
			throw new NotSupportedException();
		}
	}
}
