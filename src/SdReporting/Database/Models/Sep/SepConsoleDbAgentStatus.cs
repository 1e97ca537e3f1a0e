/*
 * Records one agent status entry as a Realm object holding seven strings. A plain cache class
 * creates an unmanaged instance carrying the same values through Create. Every value, LastRunGmt
 * and ServerGroupIdx included, is kept as a string, and nothing here parses it. Properties use
 * their private fields until the object is managed and the realm after that, and the nested
 * RealmHelper moves the field values in through the setters.
 */
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Sep
{
    /// <summary>
    /// Auto-properties only, so every value starts null and stays null unless it is set before
    /// Create.
    /// </summary>
    public sealed class SepConsoleDbAgentStatusCache : IRealmObjectCache
    {
        public string AgentType { get; set; }
        public string AgentName { get; set; }
        public string LastRunGmt { get; set; }
        public string VersionBuild { get; set; }
        public string MachineName { get; set; }
        public string ServerGroupIdx { get; set; }
        public string LastRunData { get; set; }


        /// <summary>
        /// Copies all seven values into a new unmanaged object. Its setters take the field branch,
        /// so nothing reaches a realm until the object is added to one.
        /// </summary>
        public RealmObject Create()
        {
            return new SepConsoleDbAgentStatus
            {
                AgentType = AgentType,
                AgentName = AgentName,
                LastRunGmt = LastRunGmt,
                VersionBuild = VersionBuild,
                MachineName = MachineName,
                ServerGroupIdx = ServerGroupIdx,
                LastRunData = LastRunData,
            };
        }
    }

    /// <summary>
    /// A new value here needs a property, a backing field and a line in CopyToRealm, or it will not
    /// be copied into the realm. The cache class and its Create need the value too.
    /// </summary>
    [Preserve( AllMembers = true )]
    public sealed class SepConsoleDbAgentStatus : RealmObject
    {
        #region Properties
        [DoNotNotify]
        [Preserve]
        public string AgentType
        {
            // Chooses the store by IsManaged: the field before the object is in a realm, and
            // GetValue cast to string after.
            get => IsManaged ? ( string ) GetValue( nameof( AgentType ) ) : _agentType;
            set
            {
                if ( !IsManaged )
                {
                    _agentType = value;
                    // Only unmanaged writes raise PropertyChanged here, because DoNotNotify keeps
                    // the weaver from doing it.
                    RaisePropertyChanged( nameof( AgentType ) );
                }
                else
                {
                    // A managed write leaves _agentType as it was, so the field can differ from
                    // the stored value.
                    SetValue( nameof( AgentType ), value );
                }
            }
        }


        [DoNotNotify]
        [Preserve]
        public string AgentName
        {
            get => IsManaged ? ( string ) GetValue( nameof( AgentName ) ) : _agentName;
            set
            {
                if ( !IsManaged )
                {
                    _agentName = value;
                    RaisePropertyChanged( nameof( AgentName ) );
                }
                else
                {
                    SetValue( nameof( AgentName ), value );
                }
            }
        }


        [DoNotNotify]
        [Preserve]
        public string LastRunGmt
        {
            get => IsManaged ? ( string ) GetValue( nameof( LastRunGmt ) ) : _lastRunGmt;
            set
            {
                if ( !IsManaged )
                {
                    _lastRunGmt = value;
                    RaisePropertyChanged( nameof( LastRunGmt ) );
                }
                else
                {
                    SetValue( nameof( LastRunGmt ), value );
                }
            }
        }


        [DoNotNotify]
        [Preserve]
        public string VersionBuild
        {
            get => IsManaged ? ( string ) GetValue( nameof( VersionBuild ) ) : _versionBuild;
            set
            {
                if ( !IsManaged )
                {
                    _versionBuild = value;
                    RaisePropertyChanged( nameof( VersionBuild ) );
                }
                else
                {
                    SetValue( nameof( VersionBuild ), value );
                }
            }
        }


        [DoNotNotify]
        [Preserve]
        public string MachineName
        {
            get => IsManaged ? ( string ) GetValue( nameof( MachineName ) ) : _machineName;
            set
            {
                if ( !IsManaged )
                {
                    _machineName = value;
                    RaisePropertyChanged( nameof( MachineName ) );
                }
                else
                {
                    SetValue( nameof( MachineName ), value );
                }
            }
        }


        [DoNotNotify]
        [Preserve]
        public string ServerGroupIdx
        {
            get => IsManaged ? ( string ) GetValue( nameof( ServerGroupIdx ) ) : _serverGroupIdx;
            set
            {
                if ( !IsManaged )
                {
                    _serverGroupIdx = value;
                    RaisePropertyChanged( nameof( ServerGroupIdx ) );
                }
                else
                {
                    SetValue( nameof( ServerGroupIdx ), value );
                }
            }
        }


        [DoNotNotify]
        [Preserve]
        public string LastRunData
        {
            get => IsManaged ? ( string ) GetValue( nameof( LastRunData ) ) : _lastRunData;
            set
            {
                if ( !IsManaged )
                {
                    _lastRunData = value;
                    RaisePropertyChanged( nameof( LastRunData ) );
                }
                else
                {
                    SetValue( nameof( LastRunData ), value );
                }
            }
        }
        #endregion

        #region Properties - Fields
        /// <summary>
        /// These fields are read by CopyToRealm when the object is added to a realm.
        /// </summary>
        private string _agentType;
        private string _agentName;
        private string _lastRunGmt;
        private string _versionBuild;
        private string _machineName;
        private string _serverGroupIdx;
        private string _lastRunData;
        #endregion
        ////////////////////////////////////////////////////////////////////////

        #region RealmHelper
        [Preserve( AllMembers = true )]
        private class RealmHelper : Realms.Weaving.IRealmObjectHelper
        {
            /// <summary>
            /// Gives Realm an empty, unmanaged instance to fill.
            /// </summary>
            public IRealmObjectBase CreateInstance() => new SepConsoleDbAgentStatus();

            public ManagedAccessor CreateAccessor() => null;

            [Preserve]
            public void CopyToRealm( IRealmObjectBase instance, bool update, bool skipDefaults )
            {
                var obj = ( SepConsoleDbAgentStatus ) instance;
                // Relies on IsManaged already being true, so each setter writes through SetValue.
                // When skipDefaults is set, a null field is skipped and the stored value stays;
                // otherwise all seven fields are written, nulls included.
                if ( !skipDefaults || obj._agentType != null ) obj.AgentType = obj._agentType;
                if ( !skipDefaults || obj._agentName != null ) obj.AgentName = obj._agentName;
                if ( !skipDefaults || obj._lastRunGmt != null ) obj.LastRunGmt = obj._lastRunGmt;
                if ( !skipDefaults || obj._versionBuild != null ) obj.VersionBuild = obj._versionBuild;
                if ( !skipDefaults || obj._machineName != null ) obj.MachineName = obj._machineName;
                if ( !skipDefaults || obj._serverGroupIdx != null ) obj.ServerGroupIdx = obj._serverGroupIdx;
                if ( !skipDefaults || obj._lastRunData != null ) obj.LastRunData = obj._lastRunData;
            }

            [Preserve]
            public bool TryGetPrimaryKeyValue( IRealmObjectBase instance, out RealmValue value )
            {
                // Always returns false with a null value, so no primary key is reported.
                value = RealmValue.Null;
                return false;
            }
        }
        #endregion
    }
}
