/*
 * Holds, as a Realm record, one address entry: host, TTL, IP address, DNS name, ping status text,
 * and round-trip and packet-count figures. NetMtrIpAddressCache is a plain holder with the same
 * fields that can be filled without touching the database. Its Create method copies every field
 * into a new unmanaged NetMtrIpAddress, which the caller then adds to a realm. NetMtrIpAddress
 * uses the managed/unmanaged property pattern: attached objects read and write stored columns by
 * name, and detached ones use private fields and raise change notifications. EncodingType turns
 * the stored status text into an IPStatus value on each read.
 */
using Diag.Lib;
using Realms;
using System.Net.NetworkInformation;

namespace Diag.Database.Models.Network
    {
    /// <summary>
    /// Uses plain auto-properties with no Realm involvement, so an instance can be built and filled
    /// outside any transaction; only the object returned by Create is a RealmObject.
    /// </summary>
    public sealed class NetMtrIpAddressCache : IRealmObjectCache
        {
        public string Host { get; set; }
        public int Ttl { get; set; }
        public string IpAddress { get; set; }
        public string DnsName { get; set; }
        public string StatusStr { get; set; }
        public long RoundtripTime { get; set; }
        public bool IsValidHost { get; set; }
        public int LostPercent { get; set; }
        public int Sent { get; set; }
        public int Received { get; set; }
        public long MaxRoundtripTime { get; set; }
        public long MinRoundtripTime { get; set; }
        public double AvgRoundtripTime { get; set; }

        /// <summary>
        /// Returns a new, unmanaged NetMtrIpAddress; nothing is written until the caller adds it to
        /// a realm inside a write transaction. All thirteen stored properties are copied here. A
        /// property later added to NetMtrIpAddress would stay at its default in records built this
        /// way unless it is also added to this list.
        /// </summary>
        public RealmObject Create()
            {
            // The object initializer runs each setter while the new object is still unmanaged.
            // Every assignment therefore lands in a private field and raises PropertyChanged on an
            // object nothing has subscribed to yet.
            return new NetMtrIpAddress()
                {
                Host = this.Host,
                Ttl = this.Ttl,
                IpAddress = this.IpAddress,
                DnsName = this.DnsName,
                StatusStr = this.StatusStr,
                RoundtripTime = this.RoundtripTime,
                IsValidHost = this.IsValidHost,
                LostPercent = this.LostPercent,
                Sent = this.Sent,
                Received = this.Received,
                MaxRoundtripTime = this.MaxRoundtripTime,
                MinRoundtripTime = this.MinRoundtripTime,
                AvgRoundtripTime = this.AvgRoundtripTime
                };
            }
        }


    /// <summary>
    /// Persisted properties carry PreserveAttribute and a matching private field; EncodingType has
    /// neither and is not stored.
    /// </summary>
    public sealed class NetMtrIpAddress : RealmObject
        {
        [PreserveAttribute]
        public string Host
            {
            // When managed, the value is read by column name on each access rather than from a
            // cached copy, so it reflects what the realm instance currently holds.
            get { return IsManaged ? (string)this.GetValue("Host") : _Host; }
            set
                {
                    if (!IsManaged)
                        {
                        // The value lives only in this field until the object is added to a realm,
                        // and Realm then takes the stored value from the property.
                        _Host = value;
                        RaisePropertyChanged("Host");
                        }
                    else
                        {
                        // Requires an open write transaction on the realm this object belongs to.
                        this.SetValue("Host", value);
                        }
                }
            }

        string _Host;

        [PreserveAttribute]
        public int Ttl
            {
            // The cast assumes the stored column is an integer; an unmanaged object that never had
            // Ttl set reports 0.
            get { return IsManaged ? (int)this.GetValue("Ttl") : _Ttl; }
            set
                {
                    if (!IsManaged)
                        {
                        _Ttl = value;
                        RaisePropertyChanged("Ttl");
                        }
                    else
                        {
                        this.SetValue("Ttl", value);
                        }
                }
            }

        int _Ttl;

        [PreserveAttribute]
        public string IpAddress
            {
            get { return IsManaged ? (string)this.GetValue("IpAddress") : _IpAddress; }
            set
                {
                    if (!IsManaged)
                        {
                        _IpAddress = value;
                        RaisePropertyChanged("IpAddress");
                        }
                    else
                        {
                        this.SetValue("IpAddress", value);
                        }
                }
            }

        string _IpAddress;

        [PreserveAttribute]
        public string DnsName
            {
            get { return IsManaged ? (string)this.GetValue("DnsName") : _DnsName; }
            set
                {
                    if (!IsManaged)
                        {
                        _DnsName = value;
                        RaisePropertyChanged("DnsName");
                        }
                    else
                        {
                        this.SetValue("DnsName", value);
                        }
                }
            }

        string _DnsName;

        /// <summary>
        /// Gets or sets a value indicating the status of a Ping request.
        /// </summary>
        [PreserveAttribute]
        public string StatusStr
            {
            get { return IsManaged ? (string)this.GetValue("StatusStr") : _StatusStr; }
            set
                {
                    if (!IsManaged)
                        {
                        _StatusStr = value;
                        RaisePropertyChanged("StatusStr");
                        }
                    else
                        {
                        this.SetValue("StatusStr", value);
                        }
                }
            }

        string _StatusStr;

        /// <summary>
        /// Gets a value indicating the status of a Ping request.
        /// </summary>
        public IPStatus EncodingType
            {
            // Parsed from StatusStr through SdConvert.GetEnum on every read. There is no setter,
            // so the status changes only when StatusStr is assigned.
            get { return SdConvert.GetEnum<IPStatus>(this.StatusStr); }
            }

        /// <summary>
        /// Gets or sets a value indicating the time in milliseconds taken to send an Internet Control Message Protocol (ICMP)
        /// echo request and receive the corresponding ICMP echo reply message.
        /// </summary>
        [PreserveAttribute]
        public long RoundtripTime
            {
            // The cast requires the stored column to be a 64-bit integer, matching the long
            // backing field.
            get { return IsManaged ? (long)this.GetValue("RoundtripTime") : _RoundtripTime; }
            set
                {
                    if (!IsManaged)
                        {
                        _RoundtripTime = value;
                        RaisePropertyChanged("RoundtripTime");
                        }
                    else
                        {
                        this.SetValue("RoundtripTime", value);
                        }
                }
            }

        long _RoundtripTime;



        [PreserveAttribute]
        public bool IsValidHost
            {
            get { return IsManaged ? (bool)this.GetValue("IsValidHost") : _IsValidHost; }
            set
                {
                    if (!IsManaged)
                        {
                        _IsValidHost = value;
                        RaisePropertyChanged("IsValidHost");
                        }
                    else
                        {
                        this.SetValue("IsValidHost", value);
                        }
                }
            }

        bool _IsValidHost;

        [PreserveAttribute]
        public int LostPercent
            {
            // Stored as a whole number, and this class does not check it against Sent and
            // Received, which are kept independently.
            get { return IsManaged ? (int)this.GetValue("LostPercent") : _LostPercent; }
            set
                {
                    if (!IsManaged)
                        {
                        _LostPercent = value;
                        RaisePropertyChanged("LostPercent");
                        }
                    else
                        {
                        this.SetValue("LostPercent", value);
                        }
                }
            }

        int _LostPercent;

        [PreserveAttribute]
        public int Sent
            {
            get { return IsManaged ? (int)this.GetValue("Sent") : _Sent; }
            set
                {
                    if (!IsManaged)
                        {
                        _Sent = value;
                        RaisePropertyChanged("Sent");
                        }
                    else
                        {
                        this.SetValue("Sent", value);
                        }
                }
            }

        int _Sent;

        [PreserveAttribute]
        public int Received
            {
            get { return IsManaged ? (int)this.GetValue("Received") : _Received; }
            set
                {
                    if (!IsManaged)
                        {
                        _Received = value;
                        RaisePropertyChanged("Received");
                        }
                    else
                        {
                        this.SetValue("Received", value);
                        }
                }
            }

        int _Received;

        [PreserveAttribute]
        public long MaxRoundtripTime
            {
            // Min, Max and Avg are separate columns, and no ordering between them is enforced
            // here.
            get { return IsManaged ? (long)this.GetValue("MaxRoundtripTime") : _MaxRoundtripTime; }
            set
                {
                    if (!IsManaged)
                        {
                        _MaxRoundtripTime = value;
                        RaisePropertyChanged("MaxRoundtripTime");
                        }
                    else
                        {
                        this.SetValue("MaxRoundtripTime", value);
                        }
                }
            }

        long _MaxRoundtripTime;

        [PreserveAttribute]
        public long MinRoundtripTime
            {
            get { return IsManaged ? (long)this.GetValue("MinRoundtripTime") : _MinRoundtripTime; }
            set
                {
                    if (!IsManaged)
                        {
                        _MinRoundtripTime = value;
                        RaisePropertyChanged("MinRoundtripTime");
                        }
                    else
                        {
                        this.SetValue("MinRoundtripTime", value);
                        }
                }
            }

        long _MinRoundtripTime;

        [PreserveAttribute]
        public double AvgRoundtripTime
            {
            // Kept as double while Min and Max are long, so a value such as 10.67 is stored
            // without rounding.
            get { return IsManaged ? (double)this.GetValue("AvgRoundtripTime") : _AvgRoundtripTime; }
            set
                {
                    if (!IsManaged)
                        {
                        _AvgRoundtripTime = value;
                        RaisePropertyChanged("AvgRoundtripTime");
                        }
                    else
                        {
                        this.SetValue("AvgRoundtripTime", value);
                        }
                }
            }

        double _AvgRoundtripTime;
        }
    }
