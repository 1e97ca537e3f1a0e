/*
 * Stores ping results in Realm: NetPingStatCache holds a name, address, round-trip time, status
 * and group as plain properties, and Create copies them into a new, still unmanaged NetPingStat.
 * NetPingStat keeps backing fields until it is added to a realm; after that its properties read
 * and write the realm, its RealmHelper copies the unmanaged values across, and with no primary key
 * every added result becomes its own row.
 */
using Realms;
using PropertyChanged;
using System.Net.NetworkInformation;
using Diag.Lib;

namespace Diag.Database.Models.Network
{
    /// <summary>
    /// Plain holder filled before any realm is involved; Create returns a NetPingStat with all five
    /// fields copied, which stays unmanaged until it is added to a realm.
    /// </summary>
    public sealed class NetPingStatCache : IRealmObjectCache
    {
        public string Name { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// Copied as is; no unit conversion happens in this file.
        /// </summary>
        public long TripTime { get; set; }
        /// <summary>
        /// Kept as a string, so any enum value is stored through its text.
        /// </summary>
        public string Status { get; set; }
        public string Group { get; set; }

        public RealmObject Create()
        {
            return new NetPingStat()
            {
                Name = this.Name,
                Address = this.Address,
                TripTime = this.TripTime,
                Status = this.Status,
                Group = this.Group
            };
        }
    }


    /// <summary>
    /// No primary key: TryGetPrimaryKeyValue returns false, so repeated pings to the same address
    /// pile up as separate rows.
    /// </summary>
    [Realms.Preserve(AllMembers = true)]
    [Realms.Woven(typeof(NetPingStat.RealmHelper))]
    public sealed class NetPingStat : RealmObject
    {
        private string _Name;
        private string _Address;
        private long _TripTime;
        private string _Status;
        private string _Group;

        private class RealmHelper : Realms.Weaving.IRealmObjectHelper
        {
            public IRealmObjectBase CreateInstance()
            {
                return new NetPingStat();
            }
            public ManagedAccessor CreateAccessor()
            {
                return null;
            }

            [Realms.Preserve]
            public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                NetPingStat my = (NetPingStat)instance;

                // With skipDefaults set, null strings and a TripTime of 0 are left unwritten, so a
                // real round-trip time of 0 is not copied in that case.
                if (!skipDefaults || my._Name != null)
                {
                    my.Name = my._Name;
                }
                if (!skipDefaults || my._Address != null)
                {
                    my.Address = my._Address;
                }
                if (!skipDefaults || my._TripTime != 0L)
                {
                    my.TripTime = my._TripTime;
                }
                if (!skipDefaults || my._Status != null)
                {
                    my.Status = my._Status;
                }
                if (!skipDefaults || my._Group != null)
                {
                    my.Group = my._Group;
                }
            }

            [Realms.Preserve]
            public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out Realms.RealmValue value)
            {
                value = RealmValue.Null;
                return false;
            }
        }

        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public string Name
        {
            get => IsManaged ? (string)GetValue("Name") : _Name;
            set
            {
                if (!IsManaged)
                {
                    _Name = value;
                    RaisePropertyChanged("Name");
                }
                else
                    SetValue("Name", value);
            }
        }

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

        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public long TripTime
        {
            get => IsManaged ? (long)GetValue("TripTime") : _TripTime;
            set
            {
                if (!IsManaged)
                {
                    _TripTime = value;
                    RaisePropertyChanged("TripTime");
                }
                else
                    SetValue("TripTime", value);
            }
        }

        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public string Status
        {
            get => IsManaged ? (string)GetValue("Status") : _Status;
            set
            {
                if (!IsManaged)
                {
                    _Status = value;
                    RaisePropertyChanged("Status");
                }
                else
                    SetValue("Status", value);
            }
        }

        /// <summary>
        /// Indexed so Realm can answer queries that filter on Group without scanning every row, at
        /// some extra cost on each write.
        /// </summary>
        [PropertyChanged.DoNotNotify]
        [Indexed]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public string Group
        {
            get => IsManaged ? (string)GetValue("Group") : _Group;
            set
            {
                if (!IsManaged)
                {
                    _Group = value;
                    RaisePropertyChanged("Group");
                }
                else
                    SetValue("Group", value);
            }
        }

    }
}
