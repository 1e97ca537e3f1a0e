using System;
using System.Windows.Data;

namespace DalreLin.Ui
{
    /// <summary>
    /// Both sides are unboxed as int, and anything else counts as 0. A string parameter "5" from
    /// XAML is therefore 0, and value &lt; 0 is what gets tested.
    /// </summary>
    public class LessThanConverter : IValueConverter
    {
        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="type">The type.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            int val = ToInt(parameter);
            return (ToInt(value) < val);
        }

        private int ToInt(object obj)
        {
            try
            {
                // Only a boxed int unboxes here. A long, a string or null throws and falls back to
                // 0.
                return (int) obj;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Converts the back.
        /// </summary>
        /// <param name="o">The o.</param>
        /// <param name="type">The type.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <exception cref="System.NotSupportedException"></exception>
        public object ConvertBack(object o, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
