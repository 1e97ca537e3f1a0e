/*
 * Provides extensions for showing a DateTimeOffset in a given time zone and for recognising
 * DateTime values that stand for no date.
 */
namespace Diag.Lib
{
    public static class SdDateTime
    {
        /// <summary>
        /// Treats zero file times in local and UTC form, binary zero, OLE Automation zero and
        /// default as empty. Contains uses DateTime equality, which compares ticks only and ignores
        /// Kind.
        /// </summary>
        private static List<DateTime> _nullDateTimes = new List<DateTime>
        {
            DateTime.FromFileTime(0),
            DateTime.FromBinary(0),
            DateTime.FromFileTimeUtc(0),
            DateTime.FromOADate(0),
            default
        };

        public static string AsDateTimeString(this DateTimeOffset dateTimeOffset, TimeZoneInfo timeZoneInfo)
        {
            // The two extreme values give an empty string. Other values are converted into the
            // zone and printed in the current culture's default format.
            if (dateTimeOffset == DateTimeOffset.MinValue || dateTimeOffset == DateTimeOffset.MaxValue)
                return string.Empty;

            return TimeZoneInfo.ConvertTime(dateTimeOffset, timeZoneInfo).DateTime.ToString();
        }

        public static bool IsNull(this DateTime dateTime)
        {
            return _nullDateTimes.Contains(dateTime);
        }
    }
}
