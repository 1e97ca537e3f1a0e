using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DalreLin.Ui
{
    /// <summary>
    /// This returns a TextBlock tooltip naming the runtime type of the value, or null when the
    /// value is null.
    /// </summary>
    public class ToolTipConverter : IValueConverter
    {
        /// <summary>
        /// Converts the value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            UIElement elem = null;

            if (value != null)
            {
                Type type = value.GetType();
                string toolTip = "Unknown (" + type.ToString() + ")";

                // This is a plain substring check on the full type name, so any type whose name
                // contains "Person" matches.
                if (type.ToString().Contains("Person"))
                {
                    toolTip = "My custom person type";
                }

                elem = new TextBlock { Text = toolTip };
            }

            return elem;
        }

        /// <summary>
        /// Converts the back.
        /// </summary>
        /// <param name="o">The o.</param>
        /// <param name="t">The t.</param>
        /// <param name="o2">The o2.</param>
        /// <param name="ci">The ci.</param>
        public object ConvertBack(object o, Type t, object o2, CultureInfo ci)
        {
            return null;
        }
    }
}
