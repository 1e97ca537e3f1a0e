/*
 * Records exceptions in up to three places: the log file, telemetry (only for LogType.Exception)
 * and an SdCmdLogCache entry. The LogDatabase overloads all lead to the string-source overload,
 * which builds the entry and enqueues it on the given ISdCmdLogInfo. The CreateLogEntry overloads
 * build the same kind of entry, always set IsViewError, and return it to the caller instead of
 * queuing it. They fill the command id, scan id and product name from a DbWriteCmd or Cmd when one
 * is supplied.
 */
namespace Diag.Lib
{
  using System;
  using System.Data;
  using System.Linq;
  using Diag;
  using Diag.Telemetry.Reporting;
  using Diag.Database.Models.DalreLin;
  using Diag.Script;
  using SdCmdLog = Diag.Database.Models.DalreLin.SdCmdLog;


  public static partial class ExtensionMethods
  {
    /// <summary>
    /// Log to the database and the logfile.
    /// </summary>
    /// <param name="e"></param>
    /// <param name="logEntry"></param>
    /// <param name="source"></param>
    /// <param name="type"></param>
    /// <param name="isMessageOnly"></param>
    /// <param name="message"></param>
    /// <param name="logInProgress">marks the entry IsViewError, so it is listed with the errors shown to the user</param>
    public static void LogDatabase(this Exception e, Database.ISdCmdLogInfo sdCmdLogInfo, ObjectName source, SdCmdLog.Enums.LogType type = SdCmdLog.Enums.LogType.Exception, string message = null, bool isMessageOnly = false, bool logInProgress = false)
    {
      // The ObjectName is reduced to its FullName text, which the core overload stores as the
      // entry's Source.
      e.LogDatabase(sdCmdLogInfo, source.FullName, type, message,isMessageOnly, logInProgress);
    }
    /// <summary>
    /// The context text is logged as the message of an Exception entry.
    /// </summary>
    public static void LogDatabase(this Exception e, Database.ISdCmdLogInfo sdCmdLogInfo, ObjectName source, string context)
      => e.LogDatabase(sdCmdLogInfo, source, SdCmdLog.Enums.LogType.Exception, context);
    /// <summary>
    /// Without a source the entry names the type of sdCmdLogInfo; without sdCmdLogInfo only the log
    /// file and telemetry are written.
    /// </summary>
    public static void LogDatabase(this Exception e, Database.ISdCmdLogInfo sdCmdLogInfo = null)
      => e.LogDatabase(sdCmdLogInfo, new ObjectName(sdCmdLogInfo), SdCmdLog.Enums.LogType.Exception);
    /// <summary>
    /// Writes to the log file first and sends telemetry next, so both happen even when no
    /// sdCmdLogInfo is given and no entry is queued.
    /// </summary>
    public static void LogDatabase(this Exception e, Database.ISdCmdLogInfo sdCmdLogInfo, string source, SdCmdLog.Enums.LogType type, string message = null, bool isMessageOnly = false, bool logInProgress = false)
    {
      LogFile.Current.Write(e, message, isMessageOnly);

      if (type == SdCmdLog.Enums.LogType.Exception)
        e.SendTelemetry(source, message);

      var messagePart = message.IsNullOrEmpty() ? string.Empty : $"Message: {message}, ";
      // Example: message "disk full" and e.Message "IO" give "Error: IO, Message: disk full"; with
      // no message the result is just "Error: IO".
      var errorMessage = messagePart.IsNullOrEmpty() ? $"Error: {e.Message}" : $"Error: {e.Message}, Message: {message}";
      var cache = new SdCmdLogCache()
      {
        Source = source,
        Message = message.IsNullOrEmpty() ? string.Empty : message,
        ErrorMessage = errorMessage.IsNullOrEmpty() ? string.Empty : errorMessage,
        Time = DateTimeOffset.Now,
        Type = type.ToString(),
        IsViewError = logInProgress
      };
      // With no sdCmdLogInfo the entry is built and then discarded. Only the log file and
      // telemetry keep a record.
      if (sdCmdLogInfo == null) return;
      cache.SdCmdId = sdCmdLogInfo.SdCmdId;
      cache.ScanId = sdCmdLogInfo.ScanId;
      // The product short name is stored as its enum name text.
      cache.ProductShortNameStr = sdCmdLogInfo.ProductShortName.ToString();
      sdCmdLogInfo.Enqueue(cache);
    }

    /// <summary>
    /// Resolves the ObjectName to its FullName and builds the entry through the string-source
    /// overload.
    /// </summary>
    public static SdCmdLogCache CreateLogEntry(this Exception ex, DbWriteCmd dbWriteCmd, ObjectName source, SdCmdLog.Enums.LogType type, string message = null, bool isMessageOnly = false)
    {
      return ex.CreateLogEntry(dbWriteCmd, source.FullName, type, message, isMessageOnly);
    }
    /// <summary>
    /// Returns the entry instead of queuing it, so the caller decides when it reaches the database.
    /// </summary>
    public static SdCmdLogCache CreateLogEntry(this Exception ex, DbWriteCmd dbWriteCmd, string source, SdCmdLog.Enums.LogType type, string message = null, bool isMessageOnly = false)
    {
      LogFile.Current.Write(ex, message, isMessageOnly);

      if (type == SdCmdLog.Enums.LogType.Exception)
        ex.SendTelemetry(source, message);

      var messagePart = message.IsNullOrEmpty() ? string.Empty : $"Message: {message}, ";
      // Unlike LogDatabase, this appends messagePart with its trailing separator. Example: "IO"
      // with "disk full" gives "Error: IO, Message: disk full, ".
      var errorMessage = messagePart.IsNullOrEmpty() ? $"Error: {ex.Message}" : $"Error: {ex.Message}, {messagePart}";
      var cache = new SdCmdLogCache()
      {
        Source = source,
        Message = message.IsNullOrEmpty() ? string.Empty : message,
        ErrorMessage = errorMessage.IsNullOrEmpty() ? string.Empty : errorMessage,
        Time = DateTimeOffset.Now,
        Type = type.ToString(),
        IsViewError = true
      };

      // Without a DbWriteCmd, the entry is returned with no command id, scan id or product name
      // set.
      if (dbWriteCmd == null) return cache;
      cache.SdCmdId = dbWriteCmd.SdCmdId;
      cache.ScanId = dbWriteCmd.ScanId;
      cache.ProductShortNameStr = dbWriteCmd.ProductShortName.ToString();
      return cache;
    }

    public static SdCmdLogCache CreateLogEntry(this Exception ex, Cmd cmd, ObjectName source, SdCmdLog.Enums.LogType type, string message = null, bool isMessageOnly = false)
    {
      return ex.CreateLogEntry(cmd, source.FullName, type, message, isMessageOnly);
    }
    /// <summary>
    /// Same as the DbWriteCmd version, except the ids come from a Cmd and message has no default
    /// value.
    /// </summary>
    public static SdCmdLogCache CreateLogEntry(this Exception ex, Cmd cmd, string source, SdCmdLog.Enums.LogType type, string message, bool isMessageOnly = false)
    {
      LogFile.Current.Write(ex, message, isMessageOnly);

      if (type == SdCmdLog.Enums.LogType.Exception)
        ex.SendTelemetry(source, message);

      string messageString = ((message.IsNullOrEmpty()) ? string.Empty : ("Message: " + message + ", "));
      string errorString = (messageString.IsNullOrEmpty()) ? ("Error: " + ex.Message) : ("Error: " + ex.Message + ", " + messageString);

      var cache = new SdCmdLogCache()
      {
        Source = source,
        Message = ((message.IsNullOrEmpty()) ? string.Empty : message),
        ErrorMessage = ((errorString.IsNullOrEmpty()) ? string.Empty : errorString),
        Time = DateTimeOffset.Now,
        Type = type.ToString(),
        IsViewError = true
      };

      if (cmd == null) return cache;
      cache.SdCmdId = cmd?.CmdId ?? string.Empty;
      cache.ScanId = cmd?.ScanId ?? 0;
      // The product short name is stored as its enum name; DalreLin is the fallback named in the
      // expression.
      cache.ProductShortNameStr = cmd?.ProductShortName.ToString() ?? ProductName.ProductShortName.DalreLin.ToString();
      return cache;
    }

    /// <summary>
    /// Builds an entry with no command context: SdCmdId, ScanId and ProductShortNameStr are left at
    /// their defaults.
    /// </summary>
    public static SdCmdLogCache CreateLogEntry(this Exception ex, string source, SdCmdLog.Enums.LogType type, string message, bool isMessageOnly = false)
    {
      LogFile.Current.Write(ex, message, isMessageOnly);
      if (type == SdCmdLog.Enums.LogType.Exception) ex.SendTelemetry(source, message);

      var messageString = (message.IsNullOrEmpty()) ? string.Empty : ("Message: " + message + ", ");
      var errorString = (messageString.IsNullOrEmpty()) ? ("Error: " + ex.Message) : ("Error: " + ex.Message + ", " + messageString);

      var cache = new SdCmdLogCache()
      {
        Source = source,
        Message = ((message.IsNullOrEmpty()) ? string.Empty : message),
        ErrorMessage = ((errorString.IsNullOrEmpty()) ? string.Empty : errorString),
        Time = DateTimeOffset.Now,
        Type = type.ToString(),
        IsViewError = true
      };
      return cache;
    }

    /// <summary>
    /// Wraps the exception, source and message in an ExceptionCaught telemetry item and sends it
    /// straight away; source and message may be null.
    /// </summary>
    public static void SendTelemetry(this Exception ex, string source = null, string message = null)
    {
      var telemetry = new ExceptionCaught(source, ex, message);
      telemetry.Send();
    }
  }
}
