/*
 * Maps a score, optionally in square brackets, to a text brush. Below -100 gives DarkRed, -100 to
 * -1 gives DarkGoldenrod, 0 to 99 gives Black, 100 and above gives DarkGreen, and unparsable text
 * gives Black.
 */
using System;
using System.Windows.Data;

namespace DalreLin.Ui
{
    public class ThreatItemScoreForegroundConverter : IValueConverter
    {
        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            int temp;
            // Trim removes only brackets at the ends, so "[-150]" parses as -150 and gives
            // DarkRed.
            if (int.TryParse(value.ToString().Trim(new[] {'[', ']'}), out temp))
            {
                if (temp < -100)
                {
                    return System.Windows.Media.Brushes.DarkRed;
                }

                if (temp < 0)
                {
                    return System.Windows.Media.Brushes.DarkGoldenrod;
                }

                // temp >= 0
                if (temp < 100)
                {
                    return System.Windows.Media.Brushes.Black;
                }

                return System.Windows.Media.Brushes.DarkGreen;
            }
            return System.Windows.Media.Brushes.Black;
        }

        public object ConvertBack(object o, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
