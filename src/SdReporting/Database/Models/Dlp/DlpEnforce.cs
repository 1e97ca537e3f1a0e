/*
 * Defines Realm records for DLP enforcement data: enforce servers, per-monitor server settings,
 * target types and user-role pairs. Every record property reads and writes through the Realm
 * accessor once the object is managed, and otherwise keeps its value in a private backing field
 * and raises a change notification. Each record's nested RealmHelper creates blank instances and,
 * in CopyToRealm, replays the backing fields through the public setters so they reach storage. The
 * cache classes hold plain values and build a new unmanaged record from them in Create. No record
 * here reports a primary key.
 */
using System;
using PropertyChanged;
using Realms;
using Realms.Weaving;

namespace Diag.Database.Models.Dlp
{
    /// <summary>
    /// Record for one enforce server: monitor id and name, host, port, version and channel. The
    /// Woven attribute binds it to the nested RealmHelper below.
    /// </summary>
    [Woven(typeof(RealmHelper))]
    [Preserve(AllMembers = true)]
    public sealed class DlpEnforceServer : RealmObject
    {
        /// <summary>
        /// The monitor identifier
        /// </summary>
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public int MonitorId
        {
            // Managed objects read the stored column by its string name, so the literal must match
            // the property name exactly; unmanaged objects return the backing field, which is 0
            // until set.
            get => IsManaged ? (int)GetValue("MonitorId") : _monitorId;
            set
            {
                // Managed writes go straight to the realm and raise nothing here; unmanaged writes
                // update the field and raise PropertyChanged on every assignment, even when the
                // value is unchanged.
                if (IsManaged)
                {
                    SetValue("MonitorId", value);
                }
                else
                {
                    _monitorId = value;
                    RaisePropertyChanged("MonitorId");
                }
            }
        }

        /// <summary>
        /// Holds the value only while the object is unmanaged; CopyToRealm reads it to seed the
        /// stored value.
        /// </summary>
        private int _monitorId;

        /// <summary>
        /// The monitor name
        /// </summary>
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string MonitorName
        {
            // Unmanaged, this is null until assigned.
            get => IsManaged ? (string)GetValue("MonitorName") : _monitorName;
            set
            {
                if (IsManaged)
                {
                    SetValue("MonitorName", value);
                }
                else
                {
                    _monitorName = value;
                    RaisePropertyChanged("MonitorName");
                }
            }
        }

        private string _monitorName;

        /// <summary>
        /// The host
        /// </summary>
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string Host
        {
            // Host is kept as free text; nothing here checks its format.
            get => IsManaged ? (string)GetValue("Host") : _host;
            set
            {
                if (IsManaged)
                {
                    SetValue("Host", value);
                }
                else
                {
                    _host = value;
                    RaisePropertyChanged("Host");
                }
            }
        }

        private string _host;

        /// <summary>
        /// The port
        /// </summary>
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public int Port
        {
            // Unmanaged, Port is 0 until assigned; no range check is made, so negative or
            // out-of-range values are stored as given.
            get => IsManaged ? (int)GetValue("Port") : _port;
            set
            {
                if (IsManaged)
                {
                    SetValue("Port", value);
                }
                else
                {
                    _port = value;
                    RaisePropertyChanged("Port");
                }
            }
        }

        private int _port;

        /// <summary>
        /// The version
        /// </summary>
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string Version
        {
            // Version is stored as a string, so any comparison between versions is textual unless
            // a caller parses it.
            get => IsManaged ? (string)GetValue("Version") : _version;
            set
            {
                if (IsManaged)
                {
                    SetValue("Version", value);
                }
                else
                {
                    _version = value;
                    RaisePropertyChanged("Version");
                }
            }
        }

        private string _version;

        /// <summary>
        /// The channel
        /// </summary>
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string Channel
        {
            get => IsManaged ? (string)GetValue("Channel") : _channel;
            set
            {
                if (IsManaged)
                {
                    SetValue("Channel", value);
                }
                else
                {
                    _channel = value;
                    RaisePropertyChanged("Channel");
                }
            }
        }

        private string _channel;

        /// <summary>
        /// Empty parameterless constructor used by CreateInstance to build blank records.
        /// </summary>
        [Preserve]
        public DlpEnforceServer()
        {
        }

        /// <summary>
        /// Helper named in the Woven attribute; it creates blank instances and copies unmanaged
        /// field values into storage.
        /// </summary>
        private class RealmHelper : IRealmObjectHelper
        {
            [Preserve]
            public RealmHelper()
            {
            }

            public IRealmObjectBase CreateInstance()
            {
                return new DlpEnforceServer();
            }

            public ManagedAccessor CreateAccessor()
            {
                // Returns null, so this helper supplies no custom accessor.
                return null;
            }

            [Preserve]
            public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                // Unchecked cast: passing any other record type throws InvalidCastException.
                var server = (DlpEnforceServer)instance;
                // With skipDefaults set, a field still at its default is not written. Example:
                // _monitorId 0 is skipped, 42 is assigned; a real id of 0 therefore cannot be told
                // apart from an unset one in that mode.
                if (!skipDefaults || server._monitorId != 0)
                {
                    // Assigning the property from its own backing field matters only when
                    // IsManaged is already true here, so the setter forwards to SetValue; on an
                    // unmanaged object it just rewrites the field and raises PropertyChanged.
                    server.MonitorId = server._monitorId;
                }

                // For reference fields the default is null, so an empty string still counts as set
                // and is copied.
                if (!skipDefaults || server._monitorName != null)
                {
                    server.MonitorName = server._monitorName;
                }

                if (!skipDefaults || server._host != null)
                {
                    server.Host = server._host;
                }

                // Example: with skipDefaults true, _port 0 leaves Port untouched while _port 8080
                // is written; with skipDefaults false both are written.
                if (!skipDefaults || server._port != 0)
                {
                    server.Port = server._port;
                }

                if (!skipDefaults || server._version != null)
                {
                    server.Version = server._version;
                }

                if (!skipDefaults || server._channel != null)
                {
                    server.Channel = server._channel;
                }
            }

            [Preserve]
            public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value)
            {
                // No primary key: returns false with a null value, and the update flag passed to
                // CopyToRealm is never consulted in this file.
                value = RealmValue.Null;
                return false;
            }
        }
    }

    /// <summary>
    /// Plain holder for a server setting, keyed by monitor name plus setting name; Create turns it
    /// into a new unmanaged DlpEnforceServerSetting.
    /// </summary>
    public sealed class DlpEnforceServerSettingCache : IRealmObjectCache
    {
        public string MonitorName { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }

        public RealmObject Create()
        {
            // The object initializer runs the unmanaged setters, so each property raises
            // PropertyChanged once on the new object; nothing is written to a realm here.
            return new DlpEnforceServerSetting
            {
                MonitorName = MonitorName,
                Name = Name,
                Value = Value
            };
        }
    }

    /// <summary>
    /// Name-value setting attached to a monitor by its MonitorName text rather than by MonitorId or
    /// an object link.
    /// </summary>
    [Woven(typeof(RealmHelper))]
    [Preserve(AllMembers = true)]
    public sealed class DlpEnforceServerSetting : RealmObject
    {
        /// <summary>
        /// The monitor name
        /// </summary>
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string MonitorName
        {
            // Same managed/unmanaged split as the server record: by column name when managed,
            // backing field otherwise.
            get => IsManaged ? (string)GetValue("MonitorName") : _monitorName;
            set
            {
                if (IsManaged)
                {
                    SetValue("MonitorName", value);
                }
                else
                {
                    _monitorName = value;
                    RaisePropertyChanged("MonitorName");
                }
            }
        }

        private string _monitorName;

        /// <summary>
        /// The name
        /// </summary>
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string Name
        {
            get => IsManaged ? (string)GetValue("Name") : _name;
            set
            {
                if (IsManaged)
                {
                    SetValue("Name", value);
                }
                else
                {
                    _name = value;
                    RaisePropertyChanged("Name");
                }
            }
        }

        private string _name;

        /// <summary>
        /// The value
        /// </summary>
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string Value
        {
            // Value is held as text whatever the setting's meaning, so callers convert it
            // themselves.
            get => IsManaged ? (string)GetValue("Value") : _value;
            set
            {
                if (IsManaged)
                {
                    SetValue("Value", value);
                }
                else
                {
                    _value = value;
                    RaisePropertyChanged("Value");
                }
            }
        }

        private string _value;

        [Preserve]
        public DlpEnforceServerSetting()
        {
        }

        /// <summary>
        /// Helper for settings, matching the server helper in behaviour.
        /// </summary>
        private class RealmHelper : IRealmObjectHelper
        {
            [Preserve]
            public RealmHelper()
            {
            }

            public IRealmObjectBase CreateInstance()
            {
                return new DlpEnforceServerSetting();
            }

            public ManagedAccessor CreateAccessor()
            {
                return null;
            }

            [Preserve]
            public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                // Unchecked cast, as in the server helper.
                var setting = (DlpEnforceServerSetting)instance;
                // All three fields are strings, so with skipDefaults only null values are skipped
                // and empty strings are still written.
                if (!skipDefaults || setting._monitorName != null)
                {
                    setting.MonitorName = setting._monitorName;
                }

                if (!skipDefaults || setting._name != null)
                {
                    setting.Name = setting._name;
                }

                if (!skipDefaults || setting._value != null)
                {
                    setting.Value = setting._value;
                }
            }

            [Preserve]
            public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value)
            {
                // Settings have no primary key either, so duplicate name pairs are not rejected by
                // key here.
                value = RealmValue.Null;
                return false;
            }
        }
    }

    /// <summary>
    /// Plain holder for a target-type row; Create copies its five values into a new unmanaged
    /// DlpEnforceTargetType.
    /// </summary>
    public sealed class DlpEnforceTargetTypeCache : IRealmObjectCache
    {
        public string LastModified { get; set; }
        public int ScanAssignmentId { get; set; }
        public int WalkId { get; set; }
        public string WalkStartDate { get; set; }
        public int TargetType { get; set; }

        public RealmObject Create()
        {
            // Integer properties left unset in the cache arrive as 0, which CopyToRealm later
            // treats as a default when skipDefaults is true.
            return new DlpEnforceTargetType
            {
                LastModified = LastModified,
                ScanAssignmentId = ScanAssignmentId,
                WalkId = WalkId,
                WalkStartDate = WalkStartDate,
                TargetType = TargetType
            };
        }
    }

    /// <summary>
    /// Record tying a scan assignment and walk to a target type code, with last-modified and walk
    /// start times kept as strings.
    /// </summary>
    [Woven(typeof(RealmHelper))]
    [Preserve(AllMembers = true)]
    public sealed class DlpEnforceTargetType : RealmObject
    {
        /// <summary>
        /// The last modified
        /// </summary>
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string LastModified
        {
            // LastModified is plain text; no date parsing or validation happens in this class.
            get => IsManaged ? (string)GetValue("LastModified") : _lastModified;
            set
            {
                if (IsManaged)
                {
                    SetValue("LastModified", value);
                }
                else
                {
                    _lastModified = value;
                    RaisePropertyChanged("LastModified");
                }
            }
        }

        private string _lastModified;

        /// <summary>
        /// The scan assignment identifier
        /// </summary>
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public int ScanAssignmentId
        {
            // Unmanaged, 0 until assigned.
            get => IsManaged ? (int)GetValue("ScanAssignmentId") : _scanAssignmentId;
            set
            {
                if (IsManaged)
                {
                    SetValue("ScanAssignmentId", value);
                }
                else
                {
                    _scanAssignmentId = value;
                    RaisePropertyChanged("ScanAssignmentId");
                }
            }
        }

        private int _scanAssignmentId;

        /// <summary>
        /// The walk identifier
        /// </summary>
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public int WalkId
        {
            get => IsManaged ? (int)GetValue("WalkId") : _walkId;
            set
            {
                if (IsManaged)
                {
                    SetValue("WalkId", value);
                }
                else
                {
                    _walkId = value;
                    RaisePropertyChanged("WalkId");
                }
            }
        }

        private int _walkId;

        /// <summary>
        /// The walk start date
        /// </summary>
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string WalkStartDate
        {
            // WalkStartDate is stored as text, so ordering by it is lexical unless the text uses a
            // sortable layout.
            get => IsManaged ? (string)GetValue("WalkStartDate") : _walkStartDate;
            set
            {
                if (IsManaged)
                {
                    SetValue("WalkStartDate", value);
                }
                else
                {
                    _walkStartDate = value;
                    RaisePropertyChanged("WalkStartDate");
                }
            }
        }

        private string _walkStartDate;

        /// <summary>
        /// The target type
        /// </summary>
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public int TargetType
        {
            // TargetType is a bare integer code; this class attaches no meaning to its values.
            get => IsManaged ? (int)GetValue("TargetType") : _targetType;
            set
            {
                if (IsManaged)
                {
                    SetValue("TargetType", value);
                }
                else
                {
                    _targetType = value;
                    RaisePropertyChanged("TargetType");
                }
            }
        }

        private int _targetType;

        [Preserve]
        public DlpEnforceTargetType()
        {
        }

        /// <summary>
        /// Helper for target types, matching the other helpers.
        /// </summary>
        private class RealmHelper : IRealmObjectHelper
        {
            [Preserve]
            public RealmHelper()
            {
            }

            public IRealmObjectBase CreateInstance()
            {
                return new DlpEnforceTargetType();
            }

            public ManagedAccessor CreateAccessor()
            {
                return null;
            }

            [Preserve]
            public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                // Unchecked cast; any other record type throws InvalidCastException.
                var targetType = (DlpEnforceTargetType)instance;
                if (!skipDefaults || targetType._lastModified != null)
                {
                    targetType.LastModified = targetType._lastModified;
                }

                // Example: with skipDefaults true, _scanAssignmentId 0 is not written but 7 is;
                // the same rule applies to WalkId and TargetType below.
                if (!skipDefaults || targetType._scanAssignmentId != 0)
                {
                    targetType.ScanAssignmentId = targetType._scanAssignmentId;
                }

                if (!skipDefaults || targetType._walkId != 0)
                {
                    targetType.WalkId = targetType._walkId;
                }

                // String fields here are skipped only when null.
                if (!skipDefaults || targetType._walkStartDate != null)
                {
                    targetType.WalkStartDate = targetType._walkStartDate;
                }

                if (!skipDefaults || targetType._targetType != 0)
                {
                    targetType.TargetType = targetType._targetType;
                }
            }

            [Preserve]
            public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value)
            {
                // No primary key for target-type rows.
                value = RealmValue.Null;
                return false;
            }
        }
    }

    /// <summary>
    /// Plain holder for a role-user pair; Create returns a new unmanaged DlpEnforceUserRole with
    /// both ids.
    /// </summary>
    public sealed class DlpEnforceUserRoleCache : IRealmObjectCache
    {
        public string RoleId { get; set; }
        public string UserId { get; set; }

        public RealmObject Create()
        {
            // Both ids pass through unchanged, including null.
            return new DlpEnforceUserRole
            {
                RoleId = RoleId,
                UserId = UserId
            };
        }
    }

    /// <summary>
    /// Pairing of a role id with a user id, both kept as strings.
    /// </summary>
    [Woven(typeof(RealmHelper))]
    [Preserve(AllMembers = true)]
    public sealed class DlpEnforceUserRole : RealmObject
    {
        /// <summary>
        /// The role identifier
        /// </summary>
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string RoleId
        {
            // Managed reads go by the "RoleId" column name; unmanaged reads return the backing
            // field.
            get => IsManaged ? (string)GetValue("RoleId") : _roleId;
            set
            {
                if (IsManaged)
                {
                    SetValue("RoleId", value);
                }
                else
                {
                    _roleId = value;
                    RaisePropertyChanged("RoleId");
                }
            }
        }

        private string _roleId;

        /// <summary>
        /// The user identifier
        /// </summary>
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string UserId
        {
            // Same managed/unmanaged split for the user id.
            get => IsManaged ? (string)GetValue("UserId") : _userId;
            set
            {
                if (IsManaged)
                {
                    SetValue("UserId", value);
                }
                else
                {
                    _userId = value;
                    RaisePropertyChanged("UserId");
                }
            }
        }

        private string _userId;

        [Preserve]
        public DlpEnforceUserRole()
        {
        }

        /// <summary>
        /// Helper for user roles, matching the other helpers.
        /// </summary>
        private class RealmHelper : IRealmObjectHelper
        {
            [Preserve]
            public RealmHelper()
            {
            }

            public IRealmObjectBase CreateInstance()
            {
                return new DlpEnforceUserRole();
            }

            public ManagedAccessor CreateAccessor()
            {
                return null;
            }

            [Preserve]
            public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                var userRole = (DlpEnforceUserRole)instance;
                // With skipDefaults set, a null id is not written; an empty id is.
                if (!skipDefaults || userRole._roleId != null)
                {
                    userRole.RoleId = userRole._roleId;
                }

                if (!skipDefaults || userRole._userId != null)
                {
                    userRole.UserId = userRole._userId;
                }
            }

            [Preserve]
            public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value)
            {
                // No primary key, so the same role-user pair can be added more than once without a
                // key conflict.
                value = RealmValue.Null;
                return false;
            }
        }
    }
}
