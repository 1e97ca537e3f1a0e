/*
 * Models a SEP agent's client configuration as a Realm object keyed by Version, together with a
 * plain cache type that builds it. SepAgentConfigCache carries the persisted values, and its
 * Create turns them into a new unmanaged SepAgentConfig. Each persisted property reads and writes
 * a private field until the object is added to a Realm, then the stored column. On add, the nested
 * RealmHelper supplies Version as the primary key and copies the other fields through the setters.
 * ClientType is not stored; it is parsed from the Client string on each read, using the flag
 * values in Enums.ClientType.
 */
using Diag.Lib;
using PropertyChanged;
using Realms;
using System;

namespace Diag.Database.Models.Sep;

/// <summary>
/// Has no IsStandAlone value, so configs it creates leave that column at false.
/// </summary>
public sealed class SepAgentConfigCache : IRealmObjectCache
{
    public string Version { get; set; }
    public string Client { get; set; }
    public bool IsCloudManaged { get; set; }
    public bool IsCloudEnrolled { get; set; }
    public bool IsDarkNetwork { get; set; }
    public bool IsReducedSize { get; set; }
    public bool IsSepmManaged { get; set; }
    public string Server { get; set; }
    public string Group { get; set; }
    public string Location { get; set; }
    public DateTimeOffset LastConnection { get; set; }
    public string PolicySerialNumber { get; set; }

    /// <summary>
    /// Copies every persisted property except IsStandAlone into a new unmanaged object; adding that
    /// object to a Realm is left to the caller.
    /// </summary>
    public RealmObject Create()
    {
        return new SepAgentConfig { Version = Version, Client = Client, IsCloudManaged = IsCloudManaged, IsCloudEnrolled = IsCloudEnrolled, IsDarkNetwork = IsDarkNetwork, IsReducedSize = IsReducedSize, IsSepmManaged = IsSepmManaged, Server = Server, Group = Group, Location = Location, LastConnection = LastConnection, PolicySerialNumber = PolicySerialNumber };
    }
}

/// <summary>
/// SEP Client Config.xml
/// </summary>
/// <remarks>
/// Client configuration information.  Read from Client\Config.xml.<br/>
/// <br/>
/// - Client: 32- vs. 64- bit install<br/>
/// - Server: Cloud or SEPM hostname<br/>
/// - Group: Assigned Cloud or SEPm policy group<br/>
/// - Location: SEPM client policy location<br/>
/// - PolicySerialNumber: SEPM group + policy version
/// </remarks>
[Preserve(AllMembers = true)]
[Woven(typeof(RealmHelper))]
public sealed class SepAgentConfig : RealmObject
{
    #region Instance methods
    public class Enums
    {
        /// <summary>
        /// The values sit on separate bits and combine with |: Client32Any is 2 | 4 = 6 and
        /// ClientAny is 2 | 4 | 8 = 14. Test membership with a mask, for example (type &amp;
        /// Client32Any) != 0 holds for Client32OnOs64 (4). Unknown is 0, so HasFlag(Unknown) is
        /// true for every value.
        /// </summary>
        [Flags]
        public enum ClientType
        {
            Unknown = 0,

            /// <summary>
            /// +1
            /// </summary>
            Error = 1 << 0,
            /// <summary>
            /// +2
            /// </summary>
            Client32 = 1 << 1,
            /// <summary>
            /// +4
            /// </summary>
            Client32OnOs64 = 1 << 2,
            /// <summary>
            /// +8
            /// </summary>
            Client64 = 1 << 3,

            Client32Any = Client32 | Client32OnOs64,
            ClientAny = Client32 | Client32OnOs64 | Client64,
            // Names the callers use for the same client kinds.
            X86 = Client32,
            /// <summary>
            /// The aliases share values with the base kinds (X86 and WinServer32Bit are both 2;
            /// X64, WinServer64Bit and EnterpriseProduct64Bit are all 8). Equality therefore cannot
            /// tell aliases apart, and ToString may print any of the shared names.
            /// </summary>
            WinServer32Bit = Client32,
            X86On64 = Client32OnOs64,
            WinClient = Client32OnOs64,
            Managed32For64BitWindows = Client32OnOs64,
            X64 = Client64,
            WinServer64Bit = Client64,
            EnterpriseProduct64Bit = Client64,
        }
    }
    #endregion

    /// <summary>
    /// These backing fields hold the unmanaged state. _isStandAlone backs the obsolete IsStandAlone
    /// column, and Clone does not copy it.
    /// </summary>
    private string _version;
    private string _client;
    private bool _isCloudManaged;
    private bool _isCloudEnrolled;
    private bool _isDarkNetwork;
    private bool _isReducedSize;
    private bool _isSepmManaged;
    private bool _isStandAlone;
    private string _server;
    private string _group;
    private string _location;
    private DateTimeOffset _lastConnection;
    private string _policySerialNumber;

    #region Properties
    /// <summary>
    /// File version
    /// </summary>
    /// <remarks>Realm primary key</remarks>
    [PrimaryKey]
    [DoNotNotify]
    [Preserve]
    [WovenProperty]
    public string Version
    {
        get => IsManaged ? (string)GetValue(nameof(Version)) : _version;
        set
        {
            // Set Version before the object is added to a Realm. CopyToRealm does not write it;
            // Realm takes the key from TryGetPrimaryKeyValue, and on a managed object the setter
            // goes through SetValueUnique, the Realm setter for primary-key columns.
            if (!IsManaged)
            {
                _version = value;
                RaisePropertyChanged(nameof(Version));
                return;
            }
            SetValueUnique(nameof(Version), value);
        }
    }

    /// <summary>
    /// Client bit-ness
    /// </summary>
    /// <remarks>32- or 64-bit</remarks>
    [DoNotNotify]
    [Preserve]
    [WovenProperty]
    public string Client
    {
        get => IsManaged ? (string)GetValue(nameof(Client)) : _client;
        set
        {
            if (!IsManaged)
            {
                _client = value;
                RaisePropertyChanged(nameof(Client));
                return;
            }
            SetValue(nameof(Client), value);
        }
    }

    /// <summary>
    /// Parsed from the stored Client string on every read and never persisted, since it has neither
    /// a setter nor a backing field. How text that matches no member is mapped depends on
    /// SdConvert.GetEnum.
    /// </summary>
    public Enums.ClientType ClientType => SdConvert.GetEnum<Enums.ClientType>(Client);

    /// <summary>
    /// Whether client is cloud managed
    /// </summary>
    /// <remarks>Derived in code from .xml</remarks>
    [DoNotNotify]
    [Preserve]
    [WovenProperty]
    public bool IsCloudManaged
    {
        get => IsManaged ? (bool)GetValue(nameof(IsCloudManaged)) : _isCloudManaged;
        set
        {
            if (!IsManaged)
            {
                _isCloudManaged = value;
                RaisePropertyChanged(nameof(IsCloudManaged));
                return;
            }
            SetValue(nameof(IsCloudManaged), value);
        }
    }

    /// <summary>
    /// Whether client is cloud enrolled
    /// </summary>
    /// <remarks>Derived in code from .xml</remarks>
    [DoNotNotify]
    [Preserve]
    [WovenProperty]
    public bool IsCloudEnrolled
    {
        get => IsManaged ? (bool)GetValue(nameof(IsCloudEnrolled)) : _isCloudEnrolled;
        set
        {
            if (!IsManaged)
            {
                _isCloudEnrolled = value;
                RaisePropertyChanged(nameof(IsCloudEnrolled));
                return;
            }
            SetValue(nameof(IsCloudEnrolled), value);
        }
    }

    /// <summary>
    /// Whether client is dark networking
    /// </summary>
    /// <remarks>Examined separately by CheckDarkNetwork</remarks>
    [DoNotNotify]
    [Preserve]
    [WovenProperty]
    public bool IsDarkNetwork
    {
        get => IsManaged ? (bool)GetValue(nameof(IsDarkNetwork)) : _isDarkNetwork;
        set
        {
            if (!IsManaged)
            {
                _isDarkNetwork = value;
                RaisePropertyChanged(nameof(IsDarkNetwork));
                return;
            }
            SetValue(nameof(IsDarkNetwork), value);
        }
    }

    /// <summary>
    /// Whether client is reduced size mode (2-files, no-logging)
    /// </summary>
    [DoNotNotify]
    [Preserve]
    [WovenProperty]
    public bool IsReducedSize
    {
        get => IsManaged ? (bool)GetValue(nameof(IsReducedSize)) : _isReducedSize;
        set
        {
            if (!IsManaged)
            {
                _isReducedSize = value;
                RaisePropertyChanged(nameof(IsReducedSize));
                return;
            }
            SetValue(nameof(IsReducedSize), value);
        }
    }

    /// <summary>
    /// Whether client is SEPM managed
    /// </summary>
    [DoNotNotify]
    [Preserve]
    [WovenProperty]
    public bool IsSepmManaged
    {
        get => IsManaged ? (bool)GetValue(nameof(IsSepmManaged)) : _isSepmManaged;
        set
        {
            if (!IsManaged)
            {
                _isSepmManaged = value;
                RaisePropertyChanged(nameof(IsSepmManaged));
                return;
            }
            SetValue(nameof(IsSepmManaged), value);
        }
    }

    [Obsolete("Use IsSepmManaged instead", true)]
    [DoNotNotify]
    [Preserve]
    [WovenProperty]
    public bool IsStandAlone
    {
        // This is still a woven, persisted column, but it is reached by its string name because
        // the property is marked obsolete as an error.
        get => IsManaged ? (bool)GetValue("IsStandAlone") : _isStandAlone;
        set
        {
            if (!IsManaged)
            {
                _isStandAlone = value;
                RaisePropertyChanged("IsStandAlone");
                return;
            }
            SetValue("IsStandAlone", value);
        }
    }

    /// <summary>
    /// SEPM server fqdn (if known)
    /// </summary>
    [DoNotNotify]
    [Preserve]
    [WovenProperty]
    public string Server
    {
        get => IsManaged ? (string)GetValue(nameof(Server)) : _server;
        set
        {
            if (!IsManaged)
            {
                _server = value;
                RaisePropertyChanged(nameof(Server));
                return;
            }
            SetValue(nameof(Server), value);
        }
    }

    /// <summary>
    /// Group name
    /// </summary>
    /// <remarks>Spelled <b>S</b>erver in <c>Config.xml</c></remarks>
    [DoNotNotify]
    [Preserve]
    [WovenProperty]
    public string Group
    {
        get => IsManaged ? (string)GetValue(nameof(Group)) : _group;
        set
        {
            if (!IsManaged)
            {
                _group = value;
                RaisePropertyChanged(nameof(Group));
                return;
            }
            SetValue(nameof(Group), value);
        }
    }

    /// <summary>
    /// SEPM client policy location name
    /// </summary>
    [DoNotNotify]
    [Preserve]
    [WovenProperty]
    public string Location
    {
        get => IsManaged ? (string)GetValue(nameof(Location)) : _location;
        set
        {
            if (!IsManaged)
            {
                _location = value;
                RaisePropertyChanged(nameof(Location));
                return;
            }
            SetValue(nameof(Location), value);
        }
    }

    /// <summary>
    /// SEPM client last connection
    /// </summary>
    [DoNotNotify]
    [Preserve]
    [WovenProperty]
    public DateTimeOffset LastConnection
    {
        get => IsManaged ? (DateTimeOffset)GetValue(nameof(LastConnection)) : _lastConnection;
        set
        {
            if (!IsManaged)
            {
                _lastConnection = value;
                RaisePropertyChanged(nameof(LastConnection));
                return;
            }
            SetValue(nameof(LastConnection), value);
        }
    }

    /// <summary>
    /// SEPM policy version
    /// </summary>
    /// <remarks>Spelled <b>P</b>olicy<b>s</b>erialnumber in <c>Config.xml</c></remarks>
    [DoNotNotify]
    [Preserve]
    [WovenProperty]
    public string PolicySerialNumber
    {
        get => IsManaged ? (string)GetValue(nameof(PolicySerialNumber)) : _policySerialNumber;
        set
        {
            if (!IsManaged)
            {
                _policySerialNumber = value;
                RaisePropertyChanged(nameof(PolicySerialNumber));
                return;
            }
            SetValue(nameof(PolicySerialNumber), value);
        }
    }
    #endregion

    /// <summary>
    /// Returns a detached unmanaged copy that includes Version but leaves IsStandAlone false.
    /// Adding the copy to the same Realm without update fails on the duplicate key, while update:
    /// true overwrites the existing row.
    /// </summary>
    public SepAgentConfig Clone()
    {
        return new SepAgentConfig
        {
            Version = Version,
            Client = Client,
            IsCloudManaged = IsCloudManaged,
            IsCloudEnrolled = IsCloudEnrolled,
            IsDarkNetwork = IsDarkNetwork,
            IsReducedSize = IsReducedSize,
            IsSepmManaged = IsSepmManaged,
            Server = Server,
            Group = Group,
            Location = Location,
            LastConnection = LastConnection,
            PolicySerialNumber = PolicySerialNumber,
        };
    }

    #region RealmHelper
    private class RealmHelper : Realms.Weaving.IRealmObjectHelper
    {
        public IRealmObjectBase CreateInstance()
        {
            return new SepAgentConfig();
        }

        public ManagedAccessor CreateAccessor()
        {
            return null;
        }

        [Preserve]
        public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
        {
            var obj = (SepAgentConfig)instance;
            // Version is not written here, because Realm creates the row from the key returned by
            // TryGetPrimaryKeyValue. With skipDefaults set, false booleans and null strings are
            // skipped and the stored defaults remain.
            if (!skipDefaults || obj._client is not null) obj.Client = obj._client;
            if (!skipDefaults || obj._isCloudManaged) obj.IsCloudManaged = obj._isCloudManaged;
            if (!skipDefaults || obj._isCloudEnrolled) obj.IsCloudEnrolled = obj._isCloudEnrolled;
            if (!skipDefaults || obj._isDarkNetwork) obj.IsDarkNetwork = obj._isDarkNetwork;
            if (!skipDefaults || obj._isReducedSize) obj.IsReducedSize = obj._isReducedSize;
            if (!skipDefaults || obj._isSepmManaged) obj.IsSepmManaged = obj._isSepmManaged;
            // Writes through SetValue with the column name rather than the property, since code
            // that uses a member marked obsolete as an error does not compile.
            if (!skipDefaults || obj._isStandAlone) obj.SetValue("IsStandAlone", obj._isStandAlone);
            if (!skipDefaults || obj._server is not null) obj.Server = obj._server;
            if (!skipDefaults || obj._group is not null) obj.Group = obj._group;
            if (!skipDefaults || obj._location is not null) obj.Location = obj._location;
            // LastConnection is a struct with no null test, so it is written even when
            // skipDefaults is set.
            obj.LastConnection = obj._lastConnection;
            if (!skipDefaults || obj._policySerialNumber is not null) obj.PolicySerialNumber = obj._policySerialNumber;
        }

        /// <remarks>Primary key</remarks>
        [Preserve]
        public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value)
        {
            // Reads Version through the property, so this works before or after the object is
            // managed. Configs with the same Version map to one row.
            value = ((SepAgentConfig)instance).Version;
            return true;
        }
    }
    #endregion
}
