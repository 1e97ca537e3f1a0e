// Missing piece: the converter the data grids put on DateTimeOffset text columns, with the
// database's time zone as ConverterParameter.
using System;
using System.Globalization;
using System.Windows.Data;
using Diag.Lib;

namespace Diag.Ui.Lib
{
    /// <summary>
    /// Shows a DateTimeOffset as date and time in the zone given as parameter (the collected
    /// machine's zone), the way the reports print it (SdDateTime.AsDateTimeString). Without a zone
    /// the value is shown as is.
    /// </summary>
    public class DateTimeOffsetConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not DateTimeOffset dateTimeOffset)
                return value;
            if (parameter is TimeZoneInfo timeZoneInfo)
                return dateTimeOffset.AsDateTimeString(timeZoneInfo);
            return dateTimeOffset.ToString(culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
