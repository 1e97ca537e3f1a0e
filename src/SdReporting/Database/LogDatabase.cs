/*
 * Builds a log record from a source, type and message, stamped with the current time. It then
 * hands the record to the log-info object for queuing, together with that object's command id,
 * scan id and product name.
 */
using System;
using Diag.Database.Models.DalreLin;
using Diag.Lib;

namespace Diag.Database
{
  public class LogDatabase
  {
    public static void Write(ISdCmdLogInfo sdCmdLogInfo,
      ObjectName source, SdCmdLog.Enums.LogType type, string message)
    {
      Write(sdCmdLogInfo, source.FullName, type, message);
    }

    public static void Write(ISdCmdLogInfo sdCmdLogInfo,
      string source, SdCmdLog.Enums.LogType type, string message)
    {
      var sdCmdLogCache = new SdCmdLogCache
      {
        Message = message.IsNullOrEmpty() ? string.Empty : message,
        Source = source,
        Time = System.DateTimeOffset.Now,
        Type = type.ToString()
      };
      // With no log info the record is built but discarded.
      if (sdCmdLogInfo == null)
      {
        return;
      }

      sdCmdLogCache.SdCmdId = sdCmdLogInfo.SdCmdId;
      sdCmdLogCache.ScanId = sdCmdLogInfo.ScanId;
      sdCmdLogCache.ProductShortNameStr = sdCmdLogInfo.ProductShortName.ToString();
      sdCmdLogInfo.Enqueue(sdCmdLogCache);
    }
  }
}
