/*
 * Stores the addresses of network interfaces in Realm, together with a plain holder that turns
 * into one of those records. NetNicIpAddressCache carries the lifetime, lease, duplicate address
 * detection and origin values of one address as ordinary properties, and its Create copies them
 * into a new, still unmanaged NetNicIpAddress. Each RealmObject keeps private backing fields that
 * serve only while it is unmanaged; once it is managed, every stored property reads and writes the
 * realm through GetValue and SetValue instead. The nested RealmHelper classes let Realm build
 * empty instances, copy the backing field values into the managed object when it is added, and
 * report the primary key. NetNicIp holds one address of an interface and derives IpType and
 * AddressFamily on each read from their stored strings.
 */
using Diag.Lib;
using PropertyChanged;
using Realms;
using System.Net.Sockets;


namespace Diag.Database.Models.Network
{
    /// <summary>
    /// Plain holder with the same fields as NetNicIpAddress, so values can be gathered without a
    /// realm or a transaction and turned into a record later through Create.
    /// </summary>
    public sealed class NetNicIpAddressCache : IRealmObjectCache
    {
        /// <summary>
        /// Becomes the primary key of the created NetNicIpAddress, and Realm keeps primary keys
        /// unique; NicId only names the interface by value, with no Realm link behind it.
        /// </summary>
        public string NicIpId { get; set; }
        public string NicId { get; set; }
        /// <summary>
        /// Each lifetime is a plain long kept next to a DateTimeOffset; nothing in this file
        /// derives one from the other, so whoever fills the cache has to set both.
        /// </summary>
        public long AddressPreferredLifetime { get; set; }
        public System.DateTimeOffset AddressPreferredDate { get; set; }
        public long AddressValidLifetime { get; set; }
        public System.DateTimeOffset AddressValidDate { get; set; }
        public long DhcpLeaseLifetime { get; set; }
        public System.DateTimeOffset DhcpLeaseDate { get; set; }
        /// <summary>
        /// The string field and its I-suffixed int counterpart are separate fields; Create copies
        /// both as given and nothing keeps them in step, and the same holds for PrefixOrigin and
        /// SuffixOrigin.
        /// </summary>
        public string DuplicateAddressDetectionState { get; set; }
        public int DuplicateAddressDetectionStateI { get; set; }
        public string Ip4Mask { get; set; }
        public bool IsDnsEligible { get; set; }
        public bool IsTransient { get; set; }
        public string PrefixOrigin { get; set; }
        public int PrefixOriginI { get; set; }
        public string SuffixOrigin { get; set; }
        public int SuffixOriginI { get; set; }

        /// <summary>
        /// The object initializer runs each setter while IsManaged is false, so every value lands
        /// in a backing field and raises PropertyChanged; all seventeen fields are copied, and the
        /// result is stored only once the caller adds it to a realm.
        /// </summary>
        public RealmObject Create()
        {
            return new NetNicIpAddress()
            {
                NicIpId = this.NicIpId,
                NicId = this.NicId,
                AddressPreferredLifetime = this.AddressPreferredLifetime,
                AddressPreferredDate = this.AddressPreferredDate,
                AddressValidLifetime = this.AddressValidLifetime,
                AddressValidDate = this.AddressValidDate,
                DhcpLeaseLifetime = this.DhcpLeaseLifetime,
                DhcpLeaseDate = this.DhcpLeaseDate,
                DuplicateAddressDetectionState = this.DuplicateAddressDetectionState,
                DuplicateAddressDetectionStateI = this.DuplicateAddressDetectionStateI,
                Ip4Mask = this.Ip4Mask,
                IsDnsEligible = this.IsDnsEligible,
                IsTransient = this.IsTransient,
                PrefixOrigin = this.PrefixOrigin,
                PrefixOriginI = this.PrefixOriginI,
                SuffixOrigin = this.SuffixOrigin,
                SuffixOriginI = this.SuffixOriginI
            };
        }
    }

    /// <summary>
    /// Realm record for the lifetime, lease and origin details of one address, keyed by NicIpId.
    /// Preserve keeps every member from being trimmed by the linker, and the Woven attribute points
    /// Realm at the nested RealmHelper that creates and fills instances.
    /// </summary>
    [Realms.Preserve(AllMembers = true)]
    [Realms.Woven(typeof(NetNicIpAddress.RealmHelper))]
    public sealed class NetNicIpAddress : RealmObject
    {
        /// <summary>
        /// The backing fields hold values only while the object is unmanaged; after it is added,
        /// the properties bypass them, so these fields then still hold the values from before the
        /// add, not what is stored.
        /// </summary>
        private string _NicIpId;
        private string _NicId;
        private long _AddressPreferredLifetime;
        private System.DateTimeOffset _AddressPreferredDate;
        private long _AddressValidLifetime;
        private System.DateTimeOffset _AddressValidDate;
        private long _DhcpLeaseLifetime;
        private System.DateTimeOffset _DhcpLeaseDate;
        private string _DuplicateAddressDetectionState;
        private int _DuplicateAddressDetectionStateI;
        private string _Ip4Mask;
        private bool _IsDnsEligible;
        private bool _IsTransient;
        private string _PrefixOrigin;
        private int _PrefixOriginI;
        private string _SuffixOrigin;
        private int _SuffixOriginI;

        /// <summary>
        /// Supplies the per-class operations Realm calls: constructing an empty instance, copying
        /// unmanaged values into the managed object, and reading the primary key.
        /// </summary>
        private class RealmHelper : Realms.Weaving.IRealmObjectHelper
        {
            /// <summary>
            /// Returns a bare instance with every field at its default; Realm fills it from the
            /// database, not from these fields.
            /// </summary>
            public IRealmObjectBase CreateInstance()
            {
                return new NetNicIpAddress();
            }
            public ManagedAccessor CreateAccessor()
            {
                return null;
            }

            /// <summary>
            /// Runs with the object already managed, so each assignment below takes a setter's
            /// SetValue branch and writes the realm using the values still held in the backing
            /// fields.
            /// </summary>
            [Realms.Preserve]
            public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                NetNicIpAddress my = (NetNicIpAddress)instance;

                // When skipDefaults is set, a field still at its type default (null, 0 or false)
                // is not written and the stored column keeps what it has; when it is clear, every
                // field is written. For example, with skipDefaults set, a _DhcpLeaseLifetime of 0
                // leaves DhcpLeaseLifetime untouched while 3600 is written. NicIpId is not among
                // these steps because it is the primary key, which Realm gets from
                // TryGetPrimaryKeyValue.
                if (!skipDefaults || my._NicId != null)
                {
                    my.NicId = my._NicId;
                }
                if (!skipDefaults || my._AddressPreferredLifetime != 0L)
                {
                    my.AddressPreferredLifetime = my._AddressPreferredLifetime;
                }
                // The three DateTimeOffset fields have no default check and are written on every
                // call, so an unset date replaces the stored one with default(DateTimeOffset).
                my.AddressPreferredDate = my._AddressPreferredDate;
                if (!skipDefaults || my._AddressValidLifetime != 0L)
                {
                    my.AddressValidLifetime = my._AddressValidLifetime;
                }
                my.AddressValidDate = my._AddressValidDate;
                if (!skipDefaults || my._DhcpLeaseLifetime != 0L)
                {
                    my.DhcpLeaseLifetime = my._DhcpLeaseLifetime;
                }
                my.DhcpLeaseDate = my._DhcpLeaseDate;
                // Null strings count as default here; an empty string is not null and is written.
                if (!skipDefaults || my._DuplicateAddressDetectionState != null)
                {
                    my.DuplicateAddressDetectionState = my._DuplicateAddressDetectionState;
                }
                if (!skipDefaults || my._DuplicateAddressDetectionStateI != 0)
                {
                    my.DuplicateAddressDetectionStateI = my._DuplicateAddressDetectionStateI;
                }
                if (!skipDefaults || my._Ip4Mask != null)
                {
                    my.Ip4Mask = my._Ip4Mask;
                }
                // For bools only true counts as non-default, so with skipDefaults set, a false
                // value never clears a stored true.
                if (!skipDefaults || my._IsDnsEligible != false)
                {
                    my.IsDnsEligible = my._IsDnsEligible;
                }
                if (!skipDefaults || my._IsTransient != false)
                {
                    my.IsTransient = my._IsTransient;
                }
                if (!skipDefaults || my._PrefixOrigin != null)
                {
                    my.PrefixOrigin = my._PrefixOrigin;
                }
                if (!skipDefaults || my._PrefixOriginI != 0)
                {
                    my.PrefixOriginI = my._PrefixOriginI;
                }
                if (!skipDefaults || my._SuffixOrigin != null)
                {
                    my.SuffixOrigin = my._SuffixOrigin;
                }
                if (!skipDefaults || my._SuffixOriginI != 0)
                {
                    my.SuffixOriginI = my._SuffixOriginI;
                }
            }

            /// <summary>
            /// Reports NicIpId as the key and returns true whatever its value, so a null NicIpId is
            /// handed on as a null key.
            /// </summary>
            [Realms.Preserve]
            public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out Realms.RealmValue value)
            {
                string key = ((NetNicIpAddress)instance).NicIpId;
                value = key;
                return true;
            }
        }
        /// <summary>
        /// Primary key column. DoNotNotify stops PropertyChanged.Fody from adding its own
        /// notification on top of the explicit RaisePropertyChanged call in the setter.
        /// </summary>
        [PrimaryKey, DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public new string NicIpId
        {
            // Unmanaged objects read the backing field; managed ones read the column named by the
            // string, which has to match the property name for the lookup to find it.
            get => IsManaged ? (string)GetValue("NicIpId") : _NicIpId;
            set
            {
                // Unmanaged writes touch only memory and raise PropertyChanged by hand; managed
                // writes go through SetValueUnique, the primary key form of SetValue, and need an
                // open write transaction.
                if (!IsManaged)
                {
                    _NicIpId = value;
                    RaisePropertyChanged("NicIpId");
                }
                else
                    SetValueUnique("NicIpId", value);
            }
        }

        /// <summary>
        /// Holds the owning interface's id as a plain string, so finding the addresses of one
        /// interface takes a query on this field.
        /// </summary>
        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public string NicId
        {
            get => IsManaged ? (string)GetValue("NicId") : _NicId;
            set
            {
                if (!IsManaged)
                {
                    _NicId = value;
                    RaisePropertyChanged("NicId");
                }
                else
                    SetValue("NicId", value);
            }
        }

        /// <summary>
        /// Every later property follows the NicIpId pattern but uses plain SetValue; the cast in
        /// each getter turns the RealmValue returned by GetValue into the property type.
        /// </summary>
        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public long AddressPreferredLifetime
        {
            get => IsManaged ? (long)GetValue("AddressPreferredLifetime") : _AddressPreferredLifetime;
            set
            {
                if (!IsManaged)
                {
                    _AddressPreferredLifetime = value;
                    RaisePropertyChanged("AddressPreferredLifetime");
                }
                else
                    SetValue("AddressPreferredLifetime", value);
            }
        }

        /// <summary>
        /// Stored beside AddressPreferredLifetime with no link between them; CopyToRealm writes
        /// this date even when it is default.
        /// </summary>
        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public System.DateTimeOffset AddressPreferredDate
        {
            get => IsManaged ? (System.DateTimeOffset)GetValue("AddressPreferredDate") : _AddressPreferredDate;
            set
            {
                if (!IsManaged)
                {
                    _AddressPreferredDate = value;
                    RaisePropertyChanged("AddressPreferredDate");
                }
                else
                    SetValue("AddressPreferredDate", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public long AddressValidLifetime
        {
            get => IsManaged ? (long)GetValue("AddressValidLifetime") : _AddressValidLifetime;
            set
            {
                if (!IsManaged)
                {
                    _AddressValidLifetime = value;
                    RaisePropertyChanged("AddressValidLifetime");
                }
                else
                    SetValue("AddressValidLifetime", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public System.DateTimeOffset AddressValidDate
        {
            get => IsManaged ? (System.DateTimeOffset)GetValue("AddressValidDate") : _AddressValidDate;
            set
            {
                if (!IsManaged)
                {
                    _AddressValidDate = value;
                    RaisePropertyChanged("AddressValidDate");
                }
                else
                    SetValue("AddressValidDate", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public long DhcpLeaseLifetime
        {
            get => IsManaged ? (long)GetValue("DhcpLeaseLifetime") : _DhcpLeaseLifetime;
            set
            {
                if (!IsManaged)
                {
                    _DhcpLeaseLifetime = value;
                    RaisePropertyChanged("DhcpLeaseLifetime");
                }
                else
                    SetValue("DhcpLeaseLifetime", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public System.DateTimeOffset DhcpLeaseDate
        {
            get => IsManaged ? (System.DateTimeOffset)GetValue("DhcpLeaseDate") : _DhcpLeaseDate;
            set
            {
                if (!IsManaged)
                {
                    _DhcpLeaseDate = value;
                    RaisePropertyChanged("DhcpLeaseDate");
                }
                else
                    SetValue("DhcpLeaseDate", value);
            }
        }

        /// <summary>
        /// Stored beside DuplicateAddressDetectionStateI; each setter writes only its own column,
        /// so updating one leaves the other as it was.
        /// </summary>
        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public string DuplicateAddressDetectionState
        {
            get => IsManaged ? (string)GetValue("DuplicateAddressDetectionState") : _DuplicateAddressDetectionState;
            set
            {
                if (!IsManaged)
                {
                    _DuplicateAddressDetectionState = value;
                    RaisePropertyChanged("DuplicateAddressDetectionState");
                }
                else
                    SetValue("DuplicateAddressDetectionState", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public int DuplicateAddressDetectionStateI
        {
            get => IsManaged ? (int)GetValue("DuplicateAddressDetectionStateI") : _DuplicateAddressDetectionStateI;
            set
            {
                if (!IsManaged)
                {
                    _DuplicateAddressDetectionStateI = value;
                    RaisePropertyChanged("DuplicateAddressDetectionStateI");
                }
                else
                    SetValue("DuplicateAddressDetectionStateI", value);
            }
        }

        /// <summary>
        /// Kept as text and not parsed here; a null value stays unwritten when CopyToRealm runs
        /// with skipDefaults set.
        /// </summary>
        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public string Ip4Mask
        {
            get => IsManaged ? (string)GetValue("Ip4Mask") : _Ip4Mask;
            set
            {
                if (!IsManaged)
                {
                    _Ip4Mask = value;
                    RaisePropertyChanged("Ip4Mask");
                }
                else
                    SetValue("Ip4Mask", value);
            }
        }

        /// <summary>
        /// A false value cannot overwrite a stored true through CopyToRealm with skipDefaults set;
        /// assigning the property on a managed object does write false.
        /// </summary>
        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public bool IsDnsEligible
        {
            get => IsManaged ? (bool)GetValue("IsDnsEligible") : _IsDnsEligible;
            set
            {
                if (!IsManaged)
                {
                    _IsDnsEligible = value;
                    RaisePropertyChanged("IsDnsEligible");
                }
                else
                    SetValue("IsDnsEligible", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public bool IsTransient
        {
            get => IsManaged ? (bool)GetValue("IsTransient") : _IsTransient;
            set
            {
                if (!IsManaged)
                {
                    _IsTransient = value;
                    RaisePropertyChanged("IsTransient");
                }
                else
                    SetValue("IsTransient", value);
            }
        }

        /// <summary>
        /// Text form of the prefix origin, paired with PrefixOriginI in the same way as the
        /// duplicate address detection fields.
        /// </summary>
        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public string PrefixOrigin
        {
            get => IsManaged ? (string)GetValue("PrefixOrigin") : _PrefixOrigin;
            set
            {
                if (!IsManaged)
                {
                    _PrefixOrigin = value;
                    RaisePropertyChanged("PrefixOrigin");
                }
                else
                    SetValue("PrefixOrigin", value);
            }
        }

        /// <summary>
        /// An int of 0 counts as default in CopyToRealm, so with skipDefaults set, a 0 here is
        /// never written over a stored nonzero value.
        /// </summary>
        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public int PrefixOriginI
        {
            get => IsManaged ? (int)GetValue("PrefixOriginI") : _PrefixOriginI;
            set
            {
                if (!IsManaged)
                {
                    _PrefixOriginI = value;
                    RaisePropertyChanged("PrefixOriginI");
                }
                else
                    SetValue("PrefixOriginI", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public string SuffixOrigin
        {
            get => IsManaged ? (string)GetValue("SuffixOrigin") : _SuffixOrigin;
            set
            {
                if (!IsManaged)
                {
                    _SuffixOrigin = value;
                    RaisePropertyChanged("SuffixOrigin");
                }
                else
                    SetValue("SuffixOrigin", value);
            }
        }

        /// <summary>
        /// Adding a column means adding the backing field, the property, a matching step in
        /// CopyToRealm, and the cache property with its Create assignment; a value left out of
        /// CopyToRealm is lost when the object is added.
        /// </summary>
        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public int SuffixOriginI
        {
            get => IsManaged ? (int)GetValue("SuffixOriginI") : _SuffixOriginI;
            set
            {
                if (!IsManaged)
                {
                    _SuffixOriginI = value;
                    RaisePropertyChanged("SuffixOriginI");
                }
                else
                    SetValue("SuffixOriginI", value);
            }
        }

    }

    /// <summary>
    /// Realm record for one address of an interface: the address text, its type and family as
    /// strings, IPv6 scope flags and a scope id. It has no primary key, so each add inserts a new
    /// row.
    /// </summary>
    [Realms.Preserve(AllMembers = true)]
    [Realms.Woven(typeof(NetNicIp.RealmHelper))]
    public sealed class NetNicIp : RealmObject
    {
        private string _Id;
        private string _NicId;
        private string _IpTypeStr;
        private string _Address;
        private string _AddressFamilyStr;
        private bool _IsIPv6LinkLocal;
        private bool _IsIPv6Multicast;
        private bool _IsIPv6SiteLocal;
        private long _ScopeId;

        /// <summary>
        /// Same role as the helper of NetNicIpAddress, except that it reports no primary key.
        /// </summary>
        private class RealmHelper : Realms.Weaving.IRealmObjectHelper
        {
            public IRealmObjectBase CreateInstance()
            {
                return new NetNicIp();
            }
            public ManagedAccessor CreateAccessor()
            {
                return null;
            }

            /// <summary>
            /// Unlike NetNicIpAddress, Id is copied here like any other field because it is not a
            /// primary key; the same skipDefaults rule applies to every field.
            /// </summary>
            [Realms.Preserve]
            public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                NetNicIp my = (NetNicIp)instance;

                if (!skipDefaults || my._Id != null)
                {
                    my.Id = my._Id;
                }
                if (!skipDefaults || my._NicId != null)
                {
                    my.NicId = my._NicId;
                }
                if (!skipDefaults || my._IpTypeStr != null)
                {
                    my.IpTypeStr = my._IpTypeStr;
                }
                if (!skipDefaults || my._Address != null)
                {
                    my.Address = my._Address;
                }
                if (!skipDefaults || my._AddressFamilyStr != null)
                {
                    my.AddressFamilyStr = my._AddressFamilyStr;
                }
                // Only true values count as non-default here, so with skipDefaults set, a false
                // flag leaves the stored flag as it is.
                if (!skipDefaults || my._IsIPv6LinkLocal != false)
                {
                    my.IsIPv6LinkLocal = my._IsIPv6LinkLocal;
                }
                if (!skipDefaults || my._IsIPv6Multicast != false)
                {
                    my.IsIPv6Multicast = my._IsIPv6Multicast;
                }
                if (!skipDefaults || my._IsIPv6SiteLocal != false)
                {
                    my.IsIPv6SiteLocal = my._IsIPv6SiteLocal;
                }
                // ScopeId is a long, so 0 is its default and is skipped when skipDefaults is set.
                if (!skipDefaults || my._ScopeId != 0L)
                {
                    my.ScopeId = my._ScopeId;
                }
            }

            /// <summary>
            /// Returning false with a null value tells Realm the class has no primary key, so the
            /// same address added twice is stored as two separate rows.
            /// </summary>
            [Realms.Preserve]
            public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out Realms.RealmValue value)
            {
                value = RealmValue.Null;
                return false;
            }
        }

        /// <summary>
        /// Despite its name, Id has no PrimaryKey attribute, so Realm does not enforce uniqueness
        /// on it, and a managed write uses plain SetValue.
        /// </summary>
        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public new string Id
        {
            get => IsManaged ? (string)GetValue("Id") : _Id;
            set
            {
                if (!IsManaged)
                {
                    _Id = value;
                    RaisePropertyChanged("Id");
                }
                else
                    SetValue("Id", value);
            }
        }

        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public string NicId
        {
            get => IsManaged ? (string)GetValue("NicId") : _NicId;
            set
            {
                if (!IsManaged)
                {
                    _NicId = value;
                    RaisePropertyChanged("NicId");
                }
                else
                    SetValue("NicId", value);
            }
        }

        /// <summary>
        /// Stored as a string; IpType below gives the enum view of it.
        /// </summary>
        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public string IpTypeStr
        {
            get => IsManaged ? (string)GetValue("IpTypeStr") : _IpTypeStr;
            set
            {
                if (!IsManaged)
                {
                    _IpTypeStr = value;
                    RaisePropertyChanged("IpTypeStr");
                }
                else
                    SetValue("IpTypeStr", value);
            }
        }

        /// <summary>
        /// Computed on every read from IpTypeStr and never stored, since it has no setter or
        /// WovenProperty attribute; changing the type means setting IpTypeStr. What a null or
        /// unknown string yields is up to SdConvert.GetEnum.
        /// </summary>
        public IpType IpType => SdConvert.GetEnum<IpType>(IpTypeStr);

        /// <summary>
        /// Address text as given; nothing here checks it against AddressFamilyStr.
        /// </summary>
        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public string Address
        {
            get => IsManaged ? (string)GetValue("Address") : _Address;
            set
            {
                if (!IsManaged)
                {
                    _Address = value;
                    RaisePropertyChanged("Address");
                }
                else
                    SetValue("Address", value);
            }
        }

        /// <summary>
        /// Holds the family as text so Realm can store it; AddressFamily below converts it back.
        /// </summary>
        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public string AddressFamilyStr
        {
            get => IsManaged ? (string)GetValue("AddressFamilyStr") : _AddressFamilyStr;
            set
            {
                if (!IsManaged)
                {
                    _AddressFamilyStr = value;
                    RaisePropertyChanged("AddressFamilyStr");
                }
                else
                    SetValue("AddressFamilyStr", value);
            }
        }

        /// <summary>
        /// Read-only System.Net.Sockets.AddressFamily recomputed from AddressFamilyStr on each
        /// access; Realm does not map it because it has no setter.
        /// </summary>
        public AddressFamily AddressFamily => SdConvert.GetEnum<AddressFamily>(AddressFamilyStr);

        /// <summary>
        /// The three IPv6 flags are stored as given; nothing here checks them against
        /// AddressFamily, so their values rest on whoever sets them.
        /// </summary>
        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public bool IsIPv6LinkLocal
        {
            get => IsManaged ? (bool)GetValue("IsIPv6LinkLocal") : _IsIPv6LinkLocal;
            set
            {
                if (!IsManaged)
                {
                    _IsIPv6LinkLocal = value;
                    RaisePropertyChanged("IsIPv6LinkLocal");
                }
                else
                    SetValue("IsIPv6LinkLocal", value);
            }
        }

        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public bool IsIPv6Multicast
        {
            get => IsManaged ? (bool)GetValue("IsIPv6Multicast") : _IsIPv6Multicast;
            set
            {
                if (!IsManaged)
                {
                    _IsIPv6Multicast = value;
                    RaisePropertyChanged("IsIPv6Multicast");
                }
                else
                    SetValue("IsIPv6Multicast", value);
            }
        }

        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public bool IsIPv6SiteLocal
        {
            get => IsManaged ? (bool)GetValue("IsIPv6SiteLocal") : _IsIPv6SiteLocal;
            set
            {
                if (!IsManaged)
                {
                    _IsIPv6SiteLocal = value;
                    RaisePropertyChanged("IsIPv6SiteLocal");
                }
                else
                    SetValue("IsIPv6SiteLocal", value);
            }
        }

        /// <summary>
        /// Stored as a long; 0 is its default and CopyToRealm skips it when skipDefaults is set.
        /// </summary>
        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public long ScopeId
        {
            get => IsManaged ? (long)GetValue("ScopeId") : _ScopeId;
            set
            {
                if (!IsManaged)
                {
                    _ScopeId = value;
                    RaisePropertyChanged("ScopeId");
                }
                else
                    SetValue("ScopeId", value);
            }
        }

    }
}
