/*
 * Collects the last 30 days of Windows event log records into the database and queues seven grid
 * views that query the stored rows. OnExecute first enqueues the views. It then runs a pass over
 * the classic EventLog API and, unless that pass was canceled, a second pass with EventLogReader
 * over every log name the first pass did not list. Both passes use the message's cancellation
 * token, run at most two logs at a time, and log each log's failures without stopping. GetTotal
 * and BinarySearch only size the progress total for the first pass.
 */
using Diag.Database;
using static Diag.Database.Models.DalreLin.SdCmdLog;
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;
using Diag.Database.Models.Win;
using Diag.Lib;
using Diag.Script;
using Seltabex.Database;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.Threading.Tasks;

namespace Diag.Collect.Win.Api.Logging
{
    using Script = Diag.Script;
    using Lib = Diag.Lib;
    public class EventLogsAll : DbWriteCmd
    {
        public override string NameSpace { get { return new Lib.ObjectName().Namespace; } }
        public override Script.Unique Unique { get { return Script.Unique.Unique; } }
        protected override string InitialTitle { get { return "Collecting Windows Event Logs"; } }

        /// <summary>
        /// Filled from parallel conversions in the first pass, so it is a concurrent dictionary. As
        /// an instance field, its contents carry over if the same instance executes again.
        /// </summary>
        readonly ConcurrentDictionary<int, string> _winErrors = new ConcurrentDictionary<int, string>();

        protected override Script.CmdResult OnExecute(UserData userData, Script.Message message)
        {
            // The views are queued before any collection starts, so they are queued even when
            // collection later fails or is canceled.
            Enqueue(EventLogAllView.AsSdView(SdCmdId));
            Enqueue(EventLogErrorsView.AsSdView(SdCmdId));
            Enqueue(EventLogNormalStopStartView.AsSdView(SdCmdId));
            Enqueue(EventLogUnexpectedShutdownView.AsSdView(SdCmdId));
            Enqueue(EventLogUptimeView.AsSdView(SdCmdId));
            Enqueue(EventLogWindowsUpdatesView.AsSdView(SdCmdId));
            Enqueue(EventLogInfoView.AsSdView(SdCmdId));

            // The classic pass reports every log it enumerated, whether or not reading it
            // succeeded, and the reader pass skips those names, so no log is collected by both. A
            // Canceled result skips the second pass; otherwise the returned status is the second
            // pass's.
            Script.Status status = InsertFromGetEventLogs(message, out List<string> logsProcessed);
            if (status != Script.Status.Canceled)
                status = InsertFromEventLogReader(message, logsProcessed);

            return new Script.CmdResult(status, null);
        }

        private Script.Status InsertFromGetEventLogs(Script.Message message, out List<string> logsProcessed)
        {
            logsProcessed = new List<string>();
            // Only records generated after this local-time cutoff are kept; run at noon, the
            // cutoff is noon thirty days earlier.
            DateTime minDate = DateTime.Now.AddDays(-30);
            Lib.ObjectName objectName = new Lib.ObjectName();
            try
            {
                // The outer loop over logs and the inner loop over entries both reuse this object,
                // so the limit applies to each loop separately: up to two logs, each handled by up
                // to two entry workers.
                ParallelOptions options = new ParallelOptions { CancellationToken = message.CancellationToken, MaxDegreeOfParallelism = 2 };
                try
                {
                    // Names are recorded before any log is read, so a log that fails below is
                    // still excluded from the reader pass.
                    EventLog[] logs = EventLog.GetEventLogs();
                    foreach (EventLog log in logs)
                        logsProcessed.Add(log.Log);

                    // Only this pass contributes to TotalToCollect; records from the reader pass
                    // are not counted in it.
                    message.TotalToCollect = GetTotal(logs, minDate);

                    Parallel.ForEach(logs, options,
                            eventLog =>
                            {
                                try
                                {
                                    // Empty logs are skipped, and the finally block still disposes
                                    // them.
                                    if (eventLog.Entries.Count == 0)
                                        return;

                                    string log = eventLog.Log;
                                    // Copying into an array gives the inner loop a fixed snapshot;
                                    // entries written after the copy are not collected in this
                                    // run.
                                    EventLogEntry[] entries = new EventLogEntry[eventLog.Entries.Count];
                                    eventLog.Entries.CopyTo(entries, 0);

                                    try
                                    {
                                        Parallel.ForEach(entries, options,
                                            entry =>
                                            {
                                                // Every entry is checked, because this filter uses
                                                // TimeGenerated, whereas GetTotal counts by
                                                // TimeWritten.
                                                if (entry.TimeGenerated >= minDate)
                                                    Enqueue(ToRealmObject.Convert(entry, log, _winErrors), message);
                                            });
                                    }
                                    catch (OperationCanceledException) { throw; }
                                    catch (Exception ex)
                                    {
                                        // A failure in the entry loop is logged for this log and
                                        // ends only this log's work. Cancellation is rethrown so
                                        // that it reaches the outer handlers.
                                        ex.LogDatabase(this, objectName, LogType.Warning, $"EventLogsAll.Insert Log: {eventLog.Log}");
                                    }
                                }
                                catch (OperationCanceledException) { throw; }
                                catch (Win32Exception ex)
                                {
                                    // Native error 5 is the Win32 access-denied code, so it is
                                    // logged as Denied rather than Warning.
                                    bool access = ex.NativeErrorCode == 5;
                                    LogType logType = access ? LogType.Denied : LogType.Warning;
                                    string text = $"EventLogsAll.Insert Log: {eventLog.Log}, NativeErrorCode: {ex.NativeErrorCode}";

                                    string test = access ? $"EventLogsAll.GetTotal {text}" : text;
                                    ex.LogDatabase(this, objectName, logType, test, access);
                                }
                                catch (Exception ex)
                                {
                                    ex.LogDatabase(this, objectName, LogType.Warning, $"EventLogsAll.Insert Log: {eventLog.Log}");
                                }
                                finally
                                {
                                    // Runs on every exit from the body, including the early return
                                    // for an empty log, so each EventLog is disposed.
                                    eventLog.Dispose();
                                }
                            });
                }
                catch (OperationCanceledException) { ToRealmObject.Clear(); return Script.Status.Canceled; }
                catch (Exception ex)
                {
                    // Any other failure of the whole loop is logged without context text, and the
                    // method still returns Ok.
                    ex.LogDatabase(this, objectName, LogType.Warning, string.Empty);
                }
            }
            catch (OperationCanceledException) { ToRealmObject.Clear(); return Script.Status.Canceled; }

            // ToRealmObject.Clear is called on each exit path, the canceled ones included.
            ToRealmObject.Clear();
            return Script.Status.Ok;
        }

        private Script.Status InsertFromEventLogReader(Script.Message message, List<string> logsProcessed)
        {
            Lib.ObjectName objectName = new Lib.ObjectName();
            try
            {
                ParallelOptions options = new ParallelOptions { CancellationToken = message.CancellationToken, MaxDegreeOfParallelism = 2 };
                try
                {
                    DateTime minDate = DateTime.Now.AddDays(-30);
                    // Parallel.ForEach checks the token between log names, not inside one log's
                    // read loop, so a log that has started reading is read to its end.
                    Parallel.ForEach(ToRealmObject2.GetAllEventLogNames(this),
                                     options,
                                     new Action<string>(
                                     logName =>
                                     {
                                         // The list is only read here and is never modified while
                                         // the loop runs.
                                         if (logsProcessed.Contains(logName))
                                             return;

                                         try
                                         {
                                             // Puts the log name's hash in the upper 32 bits of
                                             // the value handed to Convert. A hash of 3 gives 3 <<
                                             // 32 = 12884901888, with the lower 32 bits zero; a
                                             // negative hash gives a negative value.
                                             long evtId = (long)logName.GetHashCode() << 32;

                                             EventLogReader logReader = new EventLogReader(logName);
                                             EventRecord evt;
                                             // The loop reads the whole log and drops old records
                                             // one by one instead of stopping at the first old
                                             // one.
                                             while ((evt = logReader.ReadEvent()) != null) // null is no more events
                                             using (evt)
                                             {
                                                 // TimeCreated is nullable, and a null time never
                                                 // compares as less, so records without a time are
                                                 // kept. The continue still leaves the using block,
                                                 // so skipped records are disposed.
                                                 if (evt.TimeCreated < minDate)
                                                     continue;

                                                 WinEventLogCache winEventLogCache = ToRealmObject2.Convert(evt, logName, evtId);
                                                 // Convert may return null, and such records are
                                                 // dropped.
                                                 if (winEventLogCache != null)
                                                     Enqueue(winEventLogCache);
                                             }
                                         }
                                         catch (OperationCanceledException) { throw; }
                                         catch (Exception ex)
                                         {
                                             // A failure stops reading this log only; records
                                             // already enqueued from it stay queued.
                                             ex.LogDatabase(this, new Lib.ObjectName(), LogType.Warning, $"Reading log {logName}");
                                         }
                                     }));
                }
                catch (OperationCanceledException) { ToRealmObject.Clear(); return Script.Status.Canceled; }
                catch (Exception ex)
                {
                    ex.LogDatabase(this, objectName, LogType.Warning, string.Empty);
                }
            }
            catch (OperationCanceledException) { ToRealmObject.Clear(); return Script.Status.Canceled; }

            // Clears ToRealmObject on every exit, as the first pass does.
            ToRealmObject.Clear();
            return Script.Status.Ok;
        }

        /// <summary>
        /// Sums, over all logs, the entries from the first one written at or after the cutoff to
        /// the end. If a log throws, the error is logged, that log adds nothing, and the loop moves
        /// on to the next log.
        /// </summary>
        private int GetTotal(EventLog[] logs, DateTime minDateTime)
        {
            Lib.ObjectName objectName = new Lib.ObjectName();
            int total = 0;
            for (int i = 0; i < logs.Length; i++)
            {
                try
                {
                    // Example: 100 entries whose first recent one is at index 60 add 100 - 60 =
                    // 40. A log with no recent entries gets index Count and adds 0.
                    int index = BinarySearch(logs[i].Entries, minDateTime);
                    total = total + logs[i].Entries.Count - index;
                }
                catch (Win32Exception ex)
                {
                    bool access = ex.NativeErrorCode == 5;
                    var logType = access ? LogType.Denied : LogType.Warning;
                    string text = $"Log: {logs[i].Log}, NativeErrorCode: {ex.NativeErrorCode}";
                    string test = access ? $"EventLogsAll.GetTotal {text}" : text;
                    ex.LogDatabase(this, objectName, logType, test, access);
                }
                catch (Exception ex)
                {
                    ex.LogDatabase(this, objectName, LogType.Warning, $"Log: {logs[i].Log}");
                }
            }
            return total;
        }

        /// <summary>
        /// Lower-bound search: returns the first index whose TimeWritten is not before targetDate,
        /// assuming entries are in ascending TimeWritten order. It returns 0 for an empty
        /// collection and Count when every entry is older. Trace with times 1, 2, 5, 6 and target
        /// 5: mid 2 holds 5, so right becomes 2; mid 1 holds 2, so left becomes 2; the result is 2.
        /// </summary>
        private int BinarySearch(EventLogEntryCollection entries, DateTime targetDate)
        {
            int left = 0;
            int right = entries.Count;

            while (left < right)
            {
                int mid = (left + right) / 2;
                if (mid >= right)
                    return left;

                else if (entries[mid].TimeWritten < targetDate)
                    left = mid + 1;

                else
                    right = mid;
            }
            return left;
        }

        /// <summary>
        /// Each view property builds a new grid on every get. The query reads stored WinEventLog
        /// rows, and ErrorCmdIds lists this command's NameSpace.
        /// </summary>
        ViewDbDataGrid EventLogAllView
        {
            get
            {
                return new ViewDbDataGrid(@"Os\Event Viewer\All")
                {
                    DbQuery = new DbRealmQuery(typeof(WinEventLog)) { Columns = _columns },
                    ErrorCmdIds = new List<string> { NameSpace }
                };
            }
        }

        ViewDbDataGrid EventLogErrorsView
        {
            get
            {
                // Interpolating EventLogEntryType.Error inserts the enum name, so the filter text
                // compares EventType with the word Error.
                return new ViewDbDataGrid(@"Os\Event Viewer\Reports\Errors")
                {
                    DbQuery = new DbRealmQuery(typeof(WinEventLog)) { Columns = _columns, Where = "p => p.EventType == \"" + EventLogEntryType.Error + "\"" },
                    ErrorCmdIds = new List<string> { NameSpace }
                };
            }
        }

        ViewDbDataGrid EventLogNormalStopStartView
        {
            get
            {
                // Matches System log events with IDs 6005, 6006 or 6009 from any source, plus ID
                // 1074 only when the source is USER32.
                return new ViewDbDataGrid(@"Os\Event Viewer\Reports\Normal Stop and Start")
                {
                    DbQuery = new DbRealmQuery(typeof(WinEventLog)) { Columns = _columns, Where = "p => (p.LogName == \"System\" && (p.EventID == 6006 || p.EventID == 6009 || p.EventID == 6005)) || (p.LogName == \"System\" && p.Source==\"USER32\" && p.EventID == 1074)" },
                    ErrorCmdIds = new List<string> { NameSpace }
                };
            }
        }

        ViewDbDataGrid EventLogUnexpectedShutdownView
        {
            get
            {
                // The Where strings are lambda text handed to DbRealmQuery. Quotes are escaped
                // inside them, so a change must keep the text a valid lambda over the row type.
                return new ViewDbDataGrid(@"Os\Event Viewer\Reports\Unexpected Shutdown")
                {
                    DbQuery = new DbRealmQuery(typeof(WinEventLog)) { Columns = _columns, Where = "p => p.LogName == \"System\" && p.Source == \"EventLog\" && p.EventID == 6008" },
                    ErrorCmdIds = new List<string> { NameSpace }
                };
            }
        }

        ViewDbDataGrid EventLogUptimeView
        {
            get
            {
                return new ViewDbDataGrid(@"Os\Event Viewer\Reports\Uptime")
                {
                    DbQuery = new DbRealmQuery(typeof(WinEventLog)) { Columns = _columns, Where = "p => p.LogName == \"System\" && p.Source == \"EventLog\" && p.EventID == 6013" },
                    ErrorCmdIds = new List<string> { NameSpace }
                };
            }
        }

        ViewDbDataGrid EventLogWindowsUpdatesView
        {
            get
            {
                // Matches both IDs 19 and 20 from this one source in the System log.
                return new ViewDbDataGrid(@"Os\Event Viewer\Reports\Windows Updates")
                {
                    DbQuery = new DbRealmQuery(typeof(WinEventLog)) { Columns = _columns, Where = "p => p.LogName == \"System\" && p.Source == \"Windows Update Agent\" && (p.EventID == 19 || p.EventID == 20)" },
                    ErrorCmdIds = new List<string> { NameSpace }
                };
            }
        }

        ViewDbDataGrid EventLogInfoView
        {
            get
            {
                // Unlike the other six views, this one reads WinEventLogInfo rows and uses its own
                // column set.
                return new ViewDbDataGrid(@"Os\Event Viewer\Information")
                {
                    DbQuery = new DbRealmQuery(typeof(WinEventLogInfo)) { Columns = _infoColumns },
                    ErrorCmdIds = new List<string> { NameSpace }
                };
            }
        }

        /// <summary>
        /// Shared by all six WinEventLog views. In each pair, the first string is the row property
        /// that the Where filters also use, and the second is the header text. Because this is one
        /// static list, a change to it affects every one of those views.
        /// </summary>
        static List<DbColumn> _columns = new List<DbColumn>()
        {
            new DbColumn("Date", "Date"),
            new DbColumn("LogName", "Log"),
            new DbColumn("EventType", "Event Type"),
            new DbColumn("Source", "Source"),
            new DbColumn("Computer", "Computer"),
            new DbColumn("User", "User"),
            new DbColumn("EventID", "Event Id"),
            new DbColumn("Message", "Message")
        };

        /// <summary>
        /// Columns for the WinEventLogInfo view, pairing property names with header text in the
        /// same way.
        /// </summary>
        static List<DbColumn> _infoColumns = new List<DbColumn>()
        {
            new DbColumn("Name", "Name"),
            new DbColumn("RecordCount", "Records"),
            new DbColumn("IsEnabled", "Is Enabled"),
            new DbColumn("IsLogFull", "Is Log Full"),
            new DbColumn("Isolation", "Isolation"),
            new DbColumn("Mode", "Mode"),
            new DbColumn("Type", "Type"),
            new DbColumn("LastWriteTime", "Last Write Time"),
            new DbColumn("MaxSizeInBytes", "Max Size In Bytes"),
            new DbColumn("OldestRecordNumber", "Oldest Record Number")
        };
    }
}
