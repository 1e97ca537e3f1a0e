/*
 * Builds SdCmdLogCache log records from a Cmd, a DbWriteCmd or any ISdCmdLogInfo source, stamping
 * each with the current local time and storing the log type as its enum name. The shorter
 * overloads fill in empty texts and pass through to one of two full builders: one reads a Cmd, the
 * other an ISdCmdLogInfo. The DbWriteCmd overloads cast to ISdCmdLogInfo to reach the second
 * builder. Both builders turn a null or empty message or error text into string.Empty.
 */
using System;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;

namespace Diag.Database.Models
{
    public class SdCmdLogCreate
    {
        public static SdCmdLogCache Create(Cmd cmd, string source,
            SdCmdLog.Enums.LogType type)
        {
            // Passes empty message and error texts to the five-argument Cmd builder.
            return Create(cmd, source, type, string.Empty,
                string.Empty);
        }

        public static SdCmdLogCache Create(Cmd cmd, string source,
            SdCmdLog.Enums.LogType type, string message)
        {
            return Create(cmd, source, type, message, string.Empty);
        }

        public SdCmdLogCache Create(DbWriteCmd dbWriteCmd, string source,
            SdCmdLog.Enums.LogType type, string message)
        {
            // The cast steers overload resolution to the ISdCmdLogInfo builder, which then reads
            // the id, scan id and product through that interface.
            return Create((ISdCmdLogInfo)dbWriteCmd, source, type, message,
                string.Empty);
        }

        /// <summary>
        /// A null cmd still yields a record: empty command id, scan id 0 and the Unknown product
        /// name.
        /// </summary>
        public static SdCmdLogCache Create(Cmd cmd, string source, SdCmdLog.Enums.LogType type, string message,
            string errorMessage)
        {
            // Time is DateTimeOffset.Now, so it carries the machine's local offset rather than
            // UTC.
            var sdCmdLog = new SdCmdLogCache
            {
                SdCmdId = cmd?.CmdId ?? string.Empty,
                Message = message.IsNullOrEmpty() ? string.Empty : message,
                ErrorMessage = errorMessage.IsNullOrEmpty() ? string.Empty : errorMessage,
                ProductShortNameStr = cmd?.ProductShortName.ToString() ?? ProductName.ProductShortName.Unknown.ToString(),
                ScanId = cmd?.ScanId ?? 0,
                Source = source,
                Time = DateTimeOffset.Now,
                Type = type.ToString()
            };
            return sdCmdLog;
        }

        /// <summary>
        /// The errorMessage argument is passed on to the record's ErrorMessage.
        /// </summary>
        public static SdCmdLogCache Create(DbWriteCmd dbWriteCmd, ObjectName objectName, SdCmdLog.Enums.LogType type,
            string? message = null, string? errorMessage = null)
        {
            // The ObjectName contributes only its FullName, which becomes the record's Source.
            return Create((ISdCmdLogInfo)dbWriteCmd, objectName.FullName, type, message, errorMessage);
        }

        /// <summary>
        /// Null or empty message texts become string.Empty; with a null sdCmdLogInfo the command
        /// id, scan id and product stay unset.
        /// </summary>
        public static SdCmdLogCache Create(ISdCmdLogInfo sdCmdLogInfo, string source, SdCmdLog.Enums.LogType type,
            string? message = null, string? errorMessage = null)
        {
            var sdCmdLog = new SdCmdLogCache
            {
                Message = message.IsNullOrEmpty() ? string.Empty : message,
                ErrorMessage = errorMessage.IsNullOrEmpty() ? string.Empty : errorMessage,
                Source = source,
                Time = DateTimeOffset.Now,
                Type = type.ToString()
            };
            if (sdCmdLogInfo == null) return sdCmdLog;
            sdCmdLog.SdCmdId = sdCmdLogInfo.SdCmdId;
            sdCmdLog.ScanId = sdCmdLogInfo.ScanId;
            // The product is kept as its enum name string, the same way Type keeps the log type.
            sdCmdLog.ProductShortNameStr = sdCmdLogInfo.ProductShortName.ToString();
            return sdCmdLog;
        }
    }
}
