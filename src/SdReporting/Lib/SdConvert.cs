/*
 * Provides formatting and conversion helpers for reports: byte sizes and frequencies as scaled
 * text with two decimals, percentages, FILETIME to DateTime, loose type conversion, list joining,
 * enum lookup including comma-separated flags, hex and URL-safe Base64 parsing, and timestamped
 * file suffixes. The ChangeType family all go through the private Convert, which tries enum
 * handling, identity, a TypeDescriptor converter and finally the fallbacks in
 * ConvertExceptionHandler. All enum lookups go through GetEnumItem, which matches member names
 * exactly.
 */
using System.ComponentModel;
using System.Globalization;
using System.Text;

namespace Diag.Lib
{
    public sealed class SdConvert
    {
        //  Input value is in bytes
        //  Input orders is the base 2 exponent: Kb = 1, Mb = 2, etc.
        //
        private static string FormatScale(long value, int orders, string label)
        {
            // Each order becomes a 10-bit shift, so 1 (KB) shifts by 10 and 4 (TB) shifts by 40. A
            // shift above 60 is printed as zero.
            orders *= 10;
            if (orders > 60)
                return "0.00 " + label;

            // Base 10 rounding
            long decimals = (value * 100 >> orders) % 100;
            // For example, 1536 bytes at order 1 gives 153600>>10 = 150, and 150 % 100 = 50; the
            // integer part is 1536>>10 = 1, so the result is "1.50 KB". The decimals are
            // truncated, not rounded.
            return (value >> orders).ToString("###,###") + "." + decimals.ToString("00") + " " + label;
        }

        /// <summary>
        /// Works like FormatScale but divides by a decimal divisor. A null or empty label adds no
        /// trailing space.
        /// </summary>
        private static string FormatDecimalScale(long value, int divisor, string? label)
        {
            // Base 10 rounding
            long decimals = (value * 100 / divisor) % 100;
            // For example, 2400 with divisor 1000 gives 240000/1000 = 240, and 240 % 100 = 40; the
            // integer part is 2, so the text is "2.40".
            return (value / divisor).ToString("###,###") + "." + decimals.ToString("00") + (label is null || label.Length == 0 ? "" : " " + label);
        }

        // Convert a long integer to 
        // an easily-readable display (###.## B|KB|MB|GB)
        //
        // Discussion here: http://stackoverflow.com/a/4975942
        //
        public static string FormatSize(long size)
        {
            // Zero needs its own case because the "###,###" format prints zero as an empty string.
            if (size == 0)
                return "0";

            // Among nonzero values, only long.MinValue equals its own negation, because the
            // negation wraps. It is moved up by one so the sign can then be handled normally.
            if (size == -size) // MinValue
                return FormatSize(size + 1);

            if (size < 0)
                return "-" + FormatSize(-size);

            // Sizes below 1024 show whole bytes, so 512 gives "512 B".
            if (size < (long)1 << 10)
                return size.ToString("###,###") + " B";

            if (size < (long)1 << 20)
                return FormatScale(size, 1, "KB");

            if (size < (long)1 << 30)
                return FormatScale(size, 2, "MB");

            if (size < (long)1 << 40)
                return FormatScale(size, 3, "GB");

            // Everything from 2^40 upward stays in TB, so 2^50 bytes shows as "1,024.00 TB".
            return FormatScale(size, 4, "TB");
        }

        /// <summary>
        /// Values below 1000 show whole MHz. Larger values show GHz with two truncated decimals, so
        /// 3200 gives "3.20 GHz".
        /// </summary>
        public static string FormatFreq(int mhz)
        {
            if (mhz == 0)
                return "0 MHz";

            if (mhz < 1000)
                return mhz.ToString("###,###") + " MHz";

            return FormatDecimalScale(mhz, 1000, "GHz");
        }

        public static string FormatPercentage(long count, long total, int decimal_places, bool add_sign = true)
        {
            // A zero total is replaced by 0 of 1, so the division cannot fail and the result is
            // 0%.
            if (total == 0)
            {
                count = 0;
                total = 1;
            }

            count = count.Constrain(0, total);

            // The division is done in decimal, so 1 of 3 with 2 places gives "33.33%".
            return FormatPercentageHelper((decimal)count / total * 100, decimal_places, add_sign);
        }

        private static string FormatPercentageHelper(decimal pct, int decimal_places, bool add_sign)
        {
            // For positive values, one more place is added at a time, up to 10, until the rounded
            // value is no longer zero, so a tiny share still shows digits. For example, 0.004 at 2
            // places rounds to zero, then becomes 0.004 at 3 places.
            if (pct > 0)
            {
                decimal rounded_pct;
                do
                {
                    rounded_pct = Math.Round(pct, decimal_places);
                    decimal_places++;
                } while (decimal_places <= 10 && rounded_pct == 0);

                pct = rounded_pct;
            }

            // Zero and negative values are printed without rounding.
            return pct + (add_sign ? "%" : "");
        }

        public static string FormatPercentage(double value, int decimal_places, bool add_sign = true)
        {
            // This overload takes a proportion between 0 and 1 rather than a count, and multiplies
            // it by 100 itself.
            value = value.Constrain(0.0, 1.0);

            return FormatPercentageHelper((decimal)value * 100, decimal_places, add_sign);
        }

        public static DateTime ToDateTime(System.Runtime.InteropServices.ComTypes.FILETIME filetime)
        {
            // Hack? 
            // Conversion method provided at MSDN doesn't work
            // https://msdn.microsoft.com/en-us/library/system.datetime.fromfiletimeutc.aspx
            long highBits = filetime.dwHighDateTime;
            // Moves the high word into the upper 32 bits of the 64-bit tick count.
            highBits = highBits << 32;

            // The low word is cast to uint so that a value with its top bit set adds as a positive
            // number instead of sign-extending into the high part. FromFileTime returns local
            // time.
            return DateTime.FromFileTime(highBits + ((uint)filetime.dwLowDateTime));
        }

        // Slightly non-standard Convert.ChangeType method
        // 

        public static T ChangeType<T>(object value, T defaultValue)
        {
            // Only an InvalidCastException, such as the one ConvertExceptionHandler throws,
            // returns defaultValue; any other exception propagates.
            try
            {
                return (T)Convert(typeof(T), value);
            }
            catch (InvalidCastException)
            {
                return defaultValue;
            }
        }

        public static bool TryChangeType<T>(object value, out T convertedValue)
        {
            // Unlike ChangeType, every exception is caught here and reported as false with
            // default(T).
            try
            {
                convertedValue = (T)Convert(typeof(T), value);
                return true;
            }
            catch
            {
                convertedValue = default(T)!;
                return false;
            }
        }

        public static T ChangeType<T>(object value)
        {
            // Null, or a value whose text is empty, returns default(T) before Convert runs.
            if (value is null || string.IsNullOrEmpty(value.ToString()))
                return default!;

            return (T)Convert(typeof(T), value);
        }

        /// <summary>
        /// The untyped form returns null for null or empty-text input.
        /// </summary>
        public static object ChangeType(Type t, object value) => Convert(t, value);

        private static object Convert(Type type, object value)
        {
            if (value is null || string.IsNullOrEmpty(value.ToString()))
                return null!;

            Type s = value.GetType();

            // For an enum target, the enum's TypeConverter is tried first with the value's runtime
            // type.
            if (type.IsEnum)
            {
                TypeConverter enumConverter = TypeDescriptor.GetConverter(type);
                if (enumConverter.CanConvertFrom(s))
                {
                    return enumConverter.ConvertFrom(value);
                }

                // Non-string values of another type that the enum converter cannot take are
                // converted to int instead, so the result is an int, not the enum; a value of the
                // enum type itself is returned as is.
                if (!s.Equals(typeof(string)))
                {
                    if (!type.Equals(s))
                        type = typeof(int);
                }
                else
                {
                    int enumResult = 0;
                    // A numeric string returns the plain int, not the enum value; other text is
                    // looked up by exact member name.
                    if (int.TryParse(value.ToString(), out enumResult))
                    {
                        return enumResult;
                    }
                    else
                    {
                        return GetEnumItem(type, value.ToString());
                    }
                }
            }

            // This also covers the enum fallthrough: after the target has become int, an int value
            // is returned unchanged.
            if (type.Equals(s)) // No conversion is required
                return value;

            try
            {
                return TypeDescriptor.GetConverter(type).ConvertFrom(value);
            }
            catch (Exception ex)
            {
                // The failure is logged before ConvertExceptionHandler tries its fallbacks.
                LogFile.Current.Write(ex);
                return ConvertExceptionHandler(type, value, ex);
            }
        }

        private static object ConvertExceptionHandler(Type t, object value, Exception ex)
        {
            // Special case an empty string for conversion to int
            if (t.Equals(typeof(int)) && value.ToString().Length == 0)
                return 0;

            // How to tell if the value is a boolean true or false?
            if (value.ToString().ToLower().Equals("true"))
                return Convert(t, "1");

            // "true" and "false", in any letter case, are retried as "1" and "0", so converting
            // "True" to int gives 1 through the int converter.
            if (value.ToString().ToLower().Equals("false"))
                return Convert(t, "0");

            // Fall-back to simple strings
            if (t.Equals(typeof(string)))
                return value.ToString();

            // Any other failure with a non-string target throws InvalidCastException, which is the
            // exception that ChangeType with a default catches.
            throw new InvalidCastException("Unable to convert '" + value.ToString() + "' to " + t.ToString());
        }

        /// <summary>
        /// Elements before startIndex are dropped. For ["a","b","c"] with ", ", a startIndex of 1
        /// gives "b, c", a startIndex of 0 or 5 joins the whole list, and a startIndex of 3 gives
        /// an empty string.
        /// </summary>
        public static string FromList(List<string> list, string delim, int startIndex)
        {
            if (startIndex == 0 || list.Count < startIndex)
                return FromList(list, delim);

            List<string> newList = new List<string>();
            int i = 0;
            foreach (string s in list)
            {
                if (i++ >= startIndex)
                    newList.Add(s);
            }

            return FromList(newList, delim);
        }

        public static string FromList(List<string> list, string delim)
        {
            StringBuilder r = new StringBuilder();
            foreach (string s in list)
            {
                // A delimiter is added only once the builder holds text, so leading empty strings
                // get no delimiter: ["", "x"] gives "x".
                if (r.Length != 0 && !string.IsNullOrEmpty(delim))
                    r.Append(delim);

                r.Append(s);
            }

            return r.ToString();
        }

        /// <summary>
        /// Follows the same rules as the list overload, using the array's Length.
        /// </summary>
        public static string FromList(string[] list, string delim, int startIndex)
        {
            if (startIndex == 0 || list.Length < startIndex)
                return FromList(list, delim);

            List<string> newList = new List<string>();
            int i = 0;
            foreach (string s in list)
            {
                if (i++ >= startIndex)
                    newList.Add(s);
            }

            return FromList(newList, delim);
        }

        public static string FromList(string[] list, string delim)
        {
            StringBuilder r = new StringBuilder();
            foreach (string s in list)
            {
                if (r.Length != 0 && !string.IsNullOrEmpty(delim))
                    r.Append(delim);
                r.Append(s);
            }

            return r.ToString();
        }

        // http://stackoverflow.com/questions/3662605/c-sharp-convert-string-to-enum/21992198#21992198
        //
        public static T GetEnumItem<T>(string name)
        {
            // An unmatched name raises ArgumentException from GetEnumItem.
            return (T)GetEnumItem(typeof(T), name);
        }

        // http://stackoverflow.com/a/4365847
        public static T GetEnum<T>(string name) where T : System.Enum
        {
            // An empty name gives default(T), the enum's zero value, and any name containing a
            // comma is treated as a list of flags.
            if (name.IsNullOrEmpty())
            {
                return default(T);
            }

            if (name.Contains(","))
            {
                return GetEnumFlags<T>(name);
            }

            return (T)GetEnumItem(typeof(T), name);
        }

        private static T GetEnumFlags<T>(string name) where T : System.Enum
        {
            try
            {
                // Each comma-separated part is trimmed and looked up by exact name, then the
                // values are OR-ed together, so "A, B" gives A | B.
                List<T> enums = new List<T>();
                string[] names = name.Split(',');
                foreach (string enum_name in names)
                {
                    enums.Add((T)GetEnumItem(typeof(T), enum_name.Trim()));
                }

                return CombineEnumFlags(enums);
            }
            catch (Exception ex)
            {
                // A failed lookup is logged and then reported as an ArgumentException that names
                // the whole input.
                LogFile.Current.Write(ex);
            }

            throw new ArgumentException("Enum item not found. Type: " + typeof(T).ToString() + " Name: " + name);
        }

        private static T CombineEnumFlags<T>(IEnumerable<T> values) where T : System.Enum
        {
            // Starting from null lets the first value seed the OR, and an empty sequence yields
            // the enum's zero value.
            long? returnValue = null;
            foreach (var value in values)
            {
                // Widening to long lets enums with different underlying integer types be combined.
                long lValue = System.Convert.ToInt64((object)value);
                returnValue = (returnValue ?? lValue) | lValue;
            }

            return (T)Enum.ToObject(typeof(T), returnValue ?? 0);
        }

        public static object GetEnumItem(Type type, string name)
        {
            try
            {
                // Names are compared exactly with Equals, so letter case matters and numeric text
                // never matches. No match, or a failing Parse, ends in ArgumentException.
                foreach (string enum_name in System.Enum.GetNames(type))
                {
                    if (enum_name.Equals(name))
                        return System.Enum.Parse(type, enum_name);
                }
            }
            catch (Exception)
            {
                // continue and fall-through to exception throw, below
            }

            throw new ArgumentException("Enum item not found. Type: " + type.ToString() + " Name: " + name);
        }

        /// <summary>
        /// Null or empty input gives null. Either a "0x" prefix or an "h" suffix is stripped, a
        /// lone digit is padded to one byte, and any longer odd length throws. For example,
        /// "0x1A2B" gives {0x1A, 0x2B} and "Fh" gives {0x0F}.
        /// </summary>
        public static byte[]? HexToBytes(string hex)
        {
            if (string.IsNullOrEmpty(hex))
            {
                return null;
            }

            if (hex.StartsWith("0x"))
            {
                hex = hex.Substring(2);
            }
            else if (hex.EndsWith("h"))
            {
                hex = hex.Substring(0, hex.Length - 1);
            }

            if (hex == "")
            {
                throw new ArgumentException("Invalid hex string: Contains no digits.");
            }

            if (hex.Length == 1)
            {
                hex = "0" + hex;
            }

            if (hex.Length % 2 != 0)
            {
                throw new ArgumentException("Invalid hex string: Contains an odd number of digits.");
            }

            byte[] returnVal = new byte[hex.Length / 2];
            for (int i = 0; i < returnVal.Length; i++)
            {
                // byte.Parse throws FormatException for a pair that is not hex.
                returnVal[i] = byte.Parse(hex.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
            }

            return returnVal;
        }

        // Thanks to: https://stackoverflow.com/questions/130617/how-to-parse-hexadecimal-using-c
        // Here's a way to get a maximal-length integer from a string (mostly coded for my convenience)
        // Technically, hard to call it a TryParse since it won't fail, but it does return the length parsed
        //
        public static int TryHexToInt(string hex, out int value)
        {
            // value stays zero unless at least one hex digit is found.
            value = 0;

            if (string.IsNullOrEmpty(hex))
                return 0;

            int i = 0;
            // Scans at most 8 leading hex digits, the number that fills 32 bits, and stops at the
            // first non-hex character.
            for (; i < 8 && i < hex.Length; i++)
            {
                char c = hex[i];
                if ((c < '0' || c > '9') && (c < 'A' || c > 'F') && (c < 'a' || c > 'f'))
                    break;
            }

            if (i > 0) // Found valid digits
                value = (int)uint.Parse(hex.Substring(0, i), System.Globalization.NumberStyles.HexNumber);

            return i;

        }

        public static string DateTimeToFileSuffix()
        {
            // Uses local time and produces year_month_day__hour_minute_second, with every part
            // except the year padded to two digits, so month 3 becomes "03".
            DateTime now = DateTime.Now;
            string year = now.Year.ToString();
            string month = now.Month.ToString();
            string day = now.Day.ToString();
            string hour = now.Hour.ToString();
            string minute = now.Minute.ToString();
            string second = now.Second.ToString();

            const string format = "{0}_{1}_{2}__{3}_{4}_{5}";

            month = MakeTwoDigit(month);
            day = MakeTwoDigit(day);
            hour = MakeTwoDigit(hour);
            minute = MakeTwoDigit(minute);
            second = MakeTwoDigit(second);

            return string.Format(format, year, month, day, hour, minute, second);
        }

        private static string MakeTwoDigit(string digits)
        {
            string new_digits = digits;
            // Only single-character strings are padded.
            if (new_digits.Length == 1)
                new_digits = string.Format("0{0}", digits);

            return new_digits;
        }

        public static string ZeroPercentageAsLessThanOne(double proportion)
        {
            // Truncates rather than rounds to a whole percent, so anything below 1% shows "< 1".
            // For example, 0.009 gives "< 1" and 0.457 gives "45".
            double pct = Math.Truncate(proportion * 100);
            if (pct == 0)
                return "< 1";

            return pct.ToString();
        }

        // Some base64 encodes people use is a URL safe encoding. But all of the .NET encoding/decoding methods
        //   don't do this inherently. Subsequently, you have to do replacements all over the place.
        // Thus, we have this. :)
        public static byte[] FromBase64String(string str)
        {
            if (str is null)
            {
                throw new ArgumentNullException(nameof(str));
            }

            // Maps the URL-safe characters back ('-' to '+', '_' to '/') and pads with '=' to a
            // multiple of four, so a 6-character input gets two '='.
            str = str.Replace('-', '+').Replace('_', '/');
            while (str.Length % 4 > 0)
            {
                str += '=';
            }

            return System.Convert.FromBase64String(str);
        }
    }
}
