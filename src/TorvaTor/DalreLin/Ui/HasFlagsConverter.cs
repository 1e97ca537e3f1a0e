/*
 * Converts an integer value to true when every bit of a mask is set in it. The mask comes from the
 * constructor, or from the binding parameter when one is given. For value 6, mask 4 gives true and
 * mask 5 gives false.
 */
namespace DalreLin.Ui
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class HasFlagsConverter : IValueConverter
    {
        private readonly int _hasflags;

        public HasFlagsConverter(object flags = null)
        {
            try
            {
                // A null or non-int argument fails the cast and leaves the mask at 0, which makes
                // any int value convert to true.
                _hasflags = (int) flags;
            }
            catch
            {
                _hasflags = 0;
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var flags = _hasflags;
                if (parameter != null)
                {
                    flags = (int) parameter;
                }

                // A value or parameter that is not a boxed int fails its cast and converts to
                // false.
                return ((int) value & flags) == flags;
            }
            catch
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
