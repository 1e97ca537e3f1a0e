/*
 * Buffers one event log entry in a plain object and, through Create, turns it into a WinEventLog
 * RealmObject for storage. Create assigns each of the fourteen properties by name, so WinEventLog
 * must expose every one of them with a matching type.
 */
using System;
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Win
{
    public sealed class WinEventLogCache : IRealmObjectCache
    {
        #region Props
        public long Id { get; set; }
        public string LogName { get; set; }
        public int Index { get; set; }
        public int EventTypeI { get; set; }
        public string EventType { get; set; }
        public string Source { get; set; }
        public string Computer { get; set; }
        public string User { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// InstanceID and InstanceId differ only in letter case and are two separate properties.
        /// Create copies each one into its own counterpart, so setting one leaves the other at 0.
        /// </summary>
        public long InstanceID { get; set; }
        public int EventID { get; set; }
        public long InstanceId { get; set; }
        public string FromApi { get; set; }
        public DateTimeOffset Date { get; set; }
        #endregion

        /// <summary>
        ///     Creates a realm object from the current data.
        /// </summary>
        public RealmObject Create( )
        {
            return new WinEventLog
            {
                Id = Id,
                LogName = LogName,
                EventTypeI = EventTypeI,
                Index = Index,
                EventType = EventType,
                Source = Source,
                Computer = Computer,
                User = User,
                Message = Message,
                InstanceID = InstanceID,
                EventID = EventID,
                InstanceId = InstanceId,
                FromApi = FromApi,
                Date = Date,
            };
        }
    }
}
