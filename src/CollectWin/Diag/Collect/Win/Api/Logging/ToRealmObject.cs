using Diag.Database.Models.Win;

using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;

namespace Diag.Collect.Win.Api.Logging
{
    /// <summary>
    /// Converts classic EventLog entries into cache objects; string fields are interned so repeated
    /// sources and machine names share one instance.
    /// </summary>
    internal static class ToRealmObject
    {
        internal static WinEventLogCache Convert(this EventLogEntry entry, string logName, ConcurrentDictionary<int, string> winErrors)
        {
            var c = new WinEventLogCache()
            {
                LogName = logName,
                Index = entry.Index,
                EventType = GetStr(entry.EntryType.ToString()),
                EventTypeI = (int)entry.EntryType,
                Source = GetStr(entry.Source),
                Computer = GetStr(entry.MachineName),
                User = GetStr(entry.UserName),
                Message = entry.Message.TrimStart(),
                InstanceID = entry.InstanceId,
                EventID = entry.EventID,
                Date = entry.TimeGenerated,
                Id = ((long)logName.GetHashCode() << 32) | (uint)entry.Index,
                FromApi = nameof(EventLog),
            };
            // Match Windows Event Viewer when it can't depict some control or localization chars.
            // Turns them into '%%0002', Windows will normally find the message in the
            // <eventItemFileString> localized resource file but in this case it doesn't exist.
            if (c.LogName == "System" && c.Source == "Service Control Manager" && c.Message.Contains("%%"))
            {
                c.Message = GetWin32Message(entry, winErrors);
            }
            return c;
        }
        /// <summary>
        /// Empties the interning cache so strings from one collection are not held for the next.
        /// </summary>
        internal static void Clear()
        {
            _strs.Clear();
        }

        private static readonly ConcurrentDictionary<string, string> _strs = new ConcurrentDictionary<string, string>();
        /// <summary>
        /// Returns null for null or empty input, unlike the ToRealmObject2 version, which returns
        /// an empty string.
        /// </summary>
        private static string GetStr(string str)
        {
            if (str.IsNullOrEmpty())
            {
                return null;
            }
            if (_strs.TryGetValue(str, out var i))
            {
                return i;
            }
            else
            {
                _ = _strs.TryAdd(str, str);
                return str;
            }
        }

        // Try to load the message from the windows error resources
        private static string GetWin32Message(EventLogEntry entry, ConcurrentDictionary<int, string> winErrors)
        {
            // From this string
            // %%-2147023170 will produce The dependency service does not exist or has been marked for deletion.
            var m = entry.Message.Split(new[] { "%%" }, StringSplitOptions.RemoveEmptyEntries);
            // Only the form "text%%number" yields two parts; anything else is returned unchanged.
            if (m.Length != 2)
            {    // Without both sections nothing more we can do.
                return entry.Message;
            }
            try
            {
                // The message is a number internally represented as a negative number.
                if (int.TryParse(m[1], out var nativeErrorCode))
                {
                    if (!winErrors.TryGetValue(nativeErrorCode, out var str))
                    {
                        // The Win32Exception text is cached per code in winErrors so each code is
                        // looked up only once across entries.
                        str = new Win32Exception(nativeErrorCode).Message;
                        winErrors.TryAdd(nativeErrorCode, str);
                    }
                    // X8 formats the negative int as its 32-bit two's complement, so -1 prints as
                    // 0xFFFFFFFF.
                    return string.Format("{0}{1}. (0x{2:X8})", m[0], str, nativeErrorCode);
                }
            }
            catch
            {
            }
            return entry.Message;
        }
    }
}
