using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml;

namespace Diag.Collect.Win.Api.Com
{
    /// <summary>
    /// The IEnumXxx::Next form of a COM string enumerator (IEnumWorkItems): fills an array of
    /// CoTaskMem strings and returns S_OK, or S_FALSE when fewer were left.
    /// </summary>
    public delegate int EnumStringsNext(uint celt, out IntPtr rgpwszNames, out uint pceltFetched);

    /// <summary>
    /// Base of the classes that read COM objects: turns the text forms COM hands back (ISO 8601
    /// durations and dates, string enumerators) into .NET values.
    /// </summary>
    public abstract class SdCom
    {
        /// <summary>
        /// An ISO 8601 duration such as "PT5M" or "P1DT2H"; empty text is no time.
        /// </summary>
        protected static TimeSpan DecodeTimeSpan(string duration)
        {
            if (string.IsNullOrEmpty(duration))
                return TimeSpan.Zero;
            return XmlConvert.ToTimeSpan(duration);
        }

        /// <summary>
        /// An ISO 8601 date and time such as "2005-10-11T13:21:17-08:00" (the zone is optional);
        /// empty text is DateTime.MinValue.
        /// </summary>
        protected static DateTime DecodeDateTime(string date)
        {
            if (string.IsNullOrEmpty(date))
                return DateTime.MinValue;
            return DateTime.Parse(date, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces);
        }

        /// <summary>Reads every string a COM string enumerator gives, freeing what it allocated.</summary>
        protected static IEnumerable<string> GetStrings(EnumStringsNext next)
        {
            var result = new List<string>();
            while (true)
            {
                var hr = next(1, out IntPtr names, out uint fetched);
                if (hr < 0)
                    Marshal.ThrowExceptionForHR(hr);
                if (fetched == 0 || names == IntPtr.Zero)
                    break;

                for (var i = 0; i < fetched; i++)
                {
                    var str = Marshal.ReadIntPtr(names, i * IntPtr.Size);
                    result.Add(Marshal.PtrToStringUni(str));
                    Marshal.FreeCoTaskMem(str);
                }
                Marshal.FreeCoTaskMem(names);

                if (hr != 0)
                    break;
            }
            return result;
        }
    }
}
