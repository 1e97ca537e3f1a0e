/*
 * Converts Windows event log data from the EventLogReader API into database cache records.
 * GetAllEventLogNames lists every log known to the global session and queues a settings-and-size
 * record for each one. Convert maps a single event record, turning nullable fields into defaults
 * and passing repeated strings and account names through process-wide caches. Failures are
 * contained: a bad log is logged and a bad record yields null, rather than stopping the caller.
 */
using Diag.Collect.Win.Api.Logging;
using Diag.Database;
using Diag.Database.Models.Win;
using static Diag.Database.Models.DalreLin.SdCmdLog;
using Diag.Lib;
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using System.Security.Principal;

namespace Diag.Collect.Win.Api.Logging
{
    internal static class ToRealmObject2
    {
        /// <summary>
        /// Both caches live for the whole process and are never cleared here. _strs returns one
        /// shared instance per distinct source or machine name, and _users maps a SID string to its
        /// translated account name.
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> _strs = new ConcurrentDictionary<string, string>();
        private static readonly ConcurrentDictionary<string, string> _users = new ConcurrentDictionary<string, string>();
        internal static List<string> GetAllEventLogNames(EventLogsAll eventLogsAll)
        {
            var names = new List<string>();
            try
            {
                var openSession = EventLogSession.GlobalSession;
                names = openSession.GetLogNames().ToList();
                foreach (var logName in names)
                {
                    // Each log is read inside its own try, so one inaccessible log is recorded as
                    // an error in eventLogsAll and the remaining logs are still processed.
                    try
                    {
                    var log = new EventLogConfiguration(logName);
                    var logInfo = openSession.GetLogInformation(logName, PathType.LogName);
                    // Missing values in the log information become MinValue, 0 or false instead of
                    // null.
                    var info = new WinEventLogInfoCache()
                    {
                        FilePath = log.LogFilePath,
                        IsClassicLog = log.IsClassicLog,
                        IsEnabled = log.IsEnabled,
                        Isolation = log.LogIsolation.ToString(),
                        Mode = log.LogMode.ToString(),
                        Name = logName,
                        Type = log.LogType.ToString(),
                        MaxSizeInBytes = log.MaximumSizeInBytes,
                        CreationTime = logInfo.CreationTime ?? DateTimeOffset.MinValue,
                        FileSize = logInfo.FileSize ?? 0,
                        IsLogFull = logInfo.IsLogFull ?? false,
                        LastAccessTime = logInfo.LastAccessTime ?? DateTimeOffset.MinValue,
                        LastWriteTime = logInfo.LastWriteTime ?? DateTimeOffset.MinValue,
                        OldestRecordNumber = logInfo.OldestRecordNumber ?? 0,
                        RecordCount = logInfo.RecordCount ?? 0,
                    };
                    eventLogsAll.Enqueue(info);
                    }
                    catch (Exception ex)
                    {
                        ex.LogDatabase(eventLogsAll, new ObjectName());
                    }
                }
            }
            catch (Exception e)
            {
                // If the session or the name listing fails, the error is logged and the empty list
                // created above is returned.
                e.LogDatabase(eventLogsAll, new ObjectName());
            }
            return names;
        }

        internal static WinEventLogCache Convert(
            this EventRecord record,
            string logName,
            long logNameHash)
        {
            var c = new WinEventLogCache()
            {
                FromApi = nameof(EventLogReader),
            };
            // Any exception while reading the record's properties, including a log that no longer
            // exists, makes Convert return null, so callers must skip null results.
            try
            {
                c.LogName = logName;
                c.EventTypeI = GetEventTypeI(record.Level);
                c.Source = GetStr(record.ProviderName);
                c.Computer = GetStr(record.MachineName);
                c.User = GetUser(record.UserId);
                // FormatDescription can return null, in which case Message stays null.
                c.Message = record.FormatDescription()?.TrimStart();
                c.EventID = record.Id;
                c.Date = GetTime(record.TimeCreated);
                c.Id = GetIndex(record.RecordId, logNameHash);
                // Computed last because it depends on EventTypeI, which is set above.
                c.EventType = GetEventFromEventTypeId(c.EventTypeI, record);
                return c;
            }
            catch (EventLogNotFoundException)
            {
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static string GetUser(SecurityIdentifier userId)
        {
            try
            {
                // A record without a user gets an empty string rather than null.
                if (userId == null)
                {
                    return string.Empty;
                }
                var sourceValue = userId.ToString();
                // Successful translations are cached by SID string. A failed translation throws,
                // returns empty and is not cached, so it is retried for the next record with that
                // SID.
                if (_users.TryGetValue(sourceValue, out var v))
                {
                    return v;
                }
                else
                {
                    var s = new SecurityIdentifier(sourceValue);
                    var user = s.Translate(typeof(NTAccount)).ToString();
                    _users.TryAdd(sourceValue, user);
                    return user;
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        private static int GetEventTypeI(byte? recordLevel)
        {
            // A missing level becomes 0, which GetEventFromEventTypeId reports as Information.
            return recordLevel ?? 0;
        }

        private static DateTimeOffset GetTime(DateTime? recordTimeCreated)
        {
            // TimeCreated is converted to UTC, then widened to
            // DateTimeOffset; a missing time becomes MinValue.
            return (recordTimeCreated) != null ? (DateTime)(((DateTime)recordTimeCreated).ToUniversalTime()) : DateTimeOffset.MinValue;
        }

        private static long GetIndex(long? recordRecordId, long logNameHash)
        {
            // The record id is ORed into the caller-supplied log name hash; when there is no
            // record id, the hash alone becomes the Id.
            return (recordRecordId) == null ? logNameHash : logNameHash
                | (long)recordRecordId;
        }


        private static string GetStr(string str)
        {
            // Null or empty input becomes string.Empty, so Source and Computer are never null.
            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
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
        //         The event level corresponds to the following literal values.
        //Level                                         Value
        //LogAlways                                     0
        //Critical                                      1
        //Error                                         2
        //Warning                                       3
        //Informational                                 4
        //Verbose                                       5
        private static string GetEventFromEventTypeId(int id, EventRecord record)
        {
            // Critical (1) and Error (2) both map to Error, and LogAlways (0) maps to Information
            // just like level 4. The values 8 and 16 give the audit labels.
            switch (id)
            {
                case 0:
                    return "Information";
                case 1:
                    return "Error";
                case 2:
                    return "Error";
                case 3:
                    return "Warning";
                case 4:
                    return "Information";
                case 5:
                    return "Verbose";
                case 8:
                    return "Success Audit";
                case 16:
                    return "Failure Audit";
                default:
                    // For any other value, e.g. 7, the text becomes "Unknown EventLogEntryType: 7,
                    // LevelDisplayName: " followed by the display name. If reading the display
                    // name throws, "Unknown" stays; a null display name gives an empty string
                    // through GetStr.
                    string levelDisplayName = "Unknown";
                    try
                    {
                        levelDisplayName = GetStr(record.LevelDisplayName);
                    }
                    catch
                    {
                    }
                    return $"Unknown EventLogEntryType: {id}, LevelDisplayName: {levelDisplayName}";
            }
        }
    }
}
