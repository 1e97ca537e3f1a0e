/*
 * Defines a Realm-persisted record for one event-log entry: its log name, position, type, source,
 * computer, user, message, identifiers, origin label and timestamp. Each property has two paths
 * chosen by IsManaged. Before the object is added to a realm, values live in the private fields
 * and each setter raises PropertyChanged itself. Once managed, every get and set goes through the
 * realm's GetValue or SetValue and the fields are no longer read. Id is the primary key. LogName,
 * EventType, Source, EventID and Date are indexed for lookups.
 */
using PropertyChanged;
using Realms;
using System;

namespace Diag.Database.Models.Win
{
    /// <summary>
    /// Preserve on all members keeps the linker from stripping properties and the constructor,
    /// which are reached only through reflection at run time.
    /// </summary>
    [Preserve(AllMembers = true)]
    public sealed class WinEventLog : RealmObject
    {
        /// <summary>
        /// These backing fields hold values only while the object is unmanaged. After it joins a
        /// realm they keep whatever they last held, and the getters ignore them.
        /// </summary>
        private long id;
        private string logName;
        private int index;
        private int eventTypeI;
        private string eventType;
        private string source;
        private string computer;
        private string user;
        private string message;
        private long instanceID;
        private int eventID;
        private long instanceId;
        private string fromApi;
        private DateTimeOffset date;

        /// <summary>
        /// DoNotNotify stops PropertyChanged weaving from injecting its own notification code,
        /// because the setters below already raise the event on the unmanaged path.
        /// </summary>
        [PrimaryKey, DoNotNotify]
        public long Id
        {
            // When managed, the value is read from the realm by property name and cast to long.
            // When unmanaged, the field is returned, so a new object reads 0 until Id is set.
            get => IsManaged ? (long)GetValue(nameof(Id)) : id;
            // The primary key is written with SetValueUnique, not SetValue, as the managed path
            // for a primary-key property. The unmanaged branch stores the field and raises
            // PropertyChanged, while the managed branch raises nothing here.
            set { if (IsManaged) SetValueUnique(nameof(Id), value); else { id = value; RaisePropertyChanged(nameof(Id)); } }
        }
        /// <summary>
        /// Indexed makes the realm keep an index on LogName, so filtering entries by log name can
        /// avoid a full scan.
        /// </summary>
        [Indexed, DoNotNotify]
        public string LogName
        {
            get => IsManaged ? (string)GetValue(nameof(LogName)) : logName;
            set { if (IsManaged) SetValue(nameof(LogName), value); else { logName = value; RaisePropertyChanged(nameof(LogName)); } }
        }
        [DoNotNotify]
        public int Index
        {
            get => IsManaged ? (int)GetValue(nameof(Index)) : index;
            set { if (IsManaged) SetValue(nameof(Index), value); else { index = value; RaisePropertyChanged(nameof(Index)); } }
        }
        [DoNotNotify]
        public int EventTypeI
        {
            get => IsManaged ? (int)GetValue(nameof(EventTypeI)) : eventTypeI;
            set { if (IsManaged) SetValue(nameof(EventTypeI), value); else { eventTypeI = value; RaisePropertyChanged(nameof(EventTypeI)); } }
        }
        [Indexed, DoNotNotify]
        public string EventType
        {
            get => IsManaged ? (string)GetValue(nameof(EventType)) : eventType;
            set { if (IsManaged) SetValue(nameof(EventType), value); else { eventType = value; RaisePropertyChanged(nameof(EventType)); } }
        }
        [Indexed, DoNotNotify]
        public string Source
        {
            get => IsManaged ? (string)GetValue(nameof(Source)) : source;
            set { if (IsManaged) SetValue(nameof(Source), value); else { source = value; RaisePropertyChanged(nameof(Source)); } }
        }
        [DoNotNotify]
        public string Computer
        {
            get => IsManaged ? (string)GetValue(nameof(Computer)) : computer;
            set { if (IsManaged) SetValue(nameof(Computer), value); else { computer = value; RaisePropertyChanged(nameof(Computer)); } }
        }
        [DoNotNotify]
        public string User
        {
            get => IsManaged ? (string)GetValue(nameof(User)) : user;
            set { if (IsManaged) SetValue(nameof(User), value); else { user = value; RaisePropertyChanged(nameof(User)); } }
        }
        [DoNotNotify]
        public string Message
        {
            get => IsManaged ? (string)GetValue(nameof(Message)) : message;
            set { if (IsManaged) SetValue(nameof(Message), value); else { message = value; RaisePropertyChanged(nameof(Message)); } }
        }
        [DoNotNotify]
        public long InstanceID
        {
            get => IsManaged ? (long)GetValue(nameof(InstanceID)) : instanceID;
            set { if (IsManaged) SetValue(nameof(InstanceID), value); else { instanceID = value; RaisePropertyChanged(nameof(InstanceID)); } }
        }
        [Indexed, DoNotNotify]
        public int EventID
        {
            get => IsManaged ? (int)GetValue(nameof(EventID)) : eventID;
            set { if (IsManaged) SetValue(nameof(EventID), value); else { eventID = value; RaisePropertyChanged(nameof(EventID)); } }
        }

        [DoNotNotify]
        public long InstanceId
        {
            get => IsManaged ? (long)GetValue(nameof(InstanceId)) : instanceId;
            set { if (IsManaged) SetValue(nameof(InstanceId), value); else { instanceId = value; RaisePropertyChanged(nameof(InstanceId)); } }
        }

        [DoNotNotify]
        public string FromApi
        {
            get => IsManaged ? (string)GetValue(nameof(FromApi)) : fromApi;
            set { if (IsManaged) SetValue(nameof(FromApi), value); else { fromApi = value; RaisePropertyChanged(nameof(FromApi)); } }
        }

        /// <summary>
        /// Date is indexed as well, which supports range or order queries over time. An unset
        /// unmanaged value stays default(DateTimeOffset).
        /// </summary>
        [Indexed, DoNotNotify]
        public DateTimeOffset Date
        {
            get => IsManaged ? (DateTimeOffset)GetValue(nameof(Date)) : date;
            set { if (IsManaged) SetValue(nameof(Date), value); else { date = value; RaisePropertyChanged(nameof(Date)); } }
        }
        /// <summary>
        /// Realm builds objects through this public parameterless constructor when it reads records
        /// back. Preserve keeps it in trimmed builds even though no code calls it directly.
        /// </summary>
        [Preserve]
        public WinEventLog() : base() { }
    }
}
