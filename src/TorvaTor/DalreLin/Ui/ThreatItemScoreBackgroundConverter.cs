/*
 * Maps a score to a row background. Values below -100, values from -100 to -1, exactly 0 and
 * values above 0 each get their own brush, and text that does not parse as an integer gets
 * Transparent.
 */
using System;
using System.Windows.Data;

namespace DalreLin.Ui
{
    public class ThreatItemScoreBackgroundConverter : IValueConverter
    {
        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            int temp;
            var converter = new System.Windows.Media.BrushConverter();
            // The value's text must be a plain integer; for example, "[5]" fails to parse and gets
            // Transparent, unlike in the foreground converter, which trims brackets.
            if (int.TryParse(value.ToString(), out temp))
            {
                // -101 takes this brush, while -100 falls to the next branch.
                if (temp < -100)
                {
                    return converter.ConvertFromString("#31FFB6C1") as System.Windows.Media.SolidColorBrush;
                }
                else if (temp <= -1)
                {
                    return converter.ConvertFromString("#58FFD700") as System.Windows.Media.SolidColorBrush;
                }
                else if (temp == 0)
                {
                    return System.Windows.Media.Brushes.White;
                }
                else if (temp > 0)
                {
                    return converter.ConvertFromString("#3290EE90") as System.Windows.Media.SolidColorBrush;
                }
            }

            return System.Windows.Media.Brushes.Transparent;
        }

        public object ConvertBack(object o, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
