using Diag.Lib;
using Realms;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace Diag.Database.Models.Network
{
    /// <summary>
    /// Protocol and state are kept twice, as a numeric code and as a readable name. Both must be
    /// set together, or the two forms disagree.
    /// </summary>
    public sealed class NetConnection : RealmObject
    {
        /// <summary>
        /// One of the following values that specifies the type of connection:
        /// TCPv4, TCPv6, UDPv4, UDPv6
        /// </summary>
        public int ProtocolI { get; set; }

        /// <summary>
        /// One of the following values that specifies the type of connection:
        /// TCPv4, TCPv6, UDPv4, UDPv6
        /// </summary>
        public string Protocol { get; set; }

        /// <summary>
        /// One of the following values that specifies the state of the connection:
        /// Closed, Closing, Listen, SynSent, SynReceived, Established, FinWait1,
        /// FinWait2, and CloseWait
        /// </summary>
        public int StateI { get; set; }

        /// <summary>
        /// One of the following values that specifies the state of the connection:
        /// Closed, Closing, Listen, SynSent, SynReceived, Established, FinWait1,
        /// FinWait2, and CloseWait
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// IP address of the local computer.
        /// </summary>
        public string LocalAddress { get; set; }

        /// <summary>
        /// Port number of the local computer.
        /// </summary>
        [Indexed]
        public int LocalPort { get; set; }

        /// <summary>
        /// Scope of the local IPv6 endpoint.
        /// </summary>
        public int LocalScopeId { get; set; }

        /// <summary>
        /// IP address of the remote computer.
        /// </summary>
        public string RemoteAddress { get; set; }

        /// <summary>
        /// Port number of the remote computer.
        /// </summary>
        public int RemotePort { get; set; }

        /// <summary>
        /// Scope of the remote IPv6 endpoint.
        /// </summary>
        public int RemoteScopeId { get; set; }

        /// <summary>
        /// The ID of the computer process that owns the listening endpoint. This is the native
        /// ID for the process and the same ID as that reported by the Get-Process cmdlet.
        /// </summary>
        [Indexed]
        public int ProcessId { get; set; }
    }

    /// <summary>
    /// Plain in-memory form of NetDnsIpAddress, filled before anything is written to the database.
    /// </summary>
    public sealed class NetDnsIpAddressCache : IRealmObjectCache
    {
        public string Id { get; set; }
        public string HostNameOrAddress { get; set; }
        public string Address { get; set; }
        public string AddressFamilyStr { get; set; }
        public bool IsIpv4MappedToIpv6 { get; set; }
        public bool IsIPv6LinkLocal { get; set; }
        public bool IsIPv6Multicast { get; set; }
        public bool IsIPv6SiteLocal { get; set; }
        public bool IsIPv6Teredo { get; set; }
        public long ScopeId { get; set; }

        /// <summary>
        /// Copies every field into a new database object. A field added to this class must also be
        /// added here, or it is not stored.
        /// </summary>
        public RealmObject Create()
        {
            return new NetDnsIpAddress
            {
                Id = Id,
                HostNameOrAddress = HostNameOrAddress,
                Address = Address,
                AddressFamilyStr = AddressFamilyStr,
                IsIpv4MappedToIpv6 = IsIpv4MappedToIpv6,
                IsIPv6LinkLocal = IsIPv6LinkLocal,
                IsIPv6Multicast = IsIPv6Multicast,
                IsIPv6SiteLocal = IsIPv6SiteLocal,
                IsIPv6Teredo = IsIPv6Teredo,
                ScopeId = ScopeId
            };
        }

        /// <summary>
        /// Returns one entry, or two when the address is IPv4-mapped IPv6. Both entries share the
        /// same id and host name, so a caller should expect either count. A null ipAddress throws
        /// on the first property access.
        /// </summary>
        public static List<NetDnsIpAddressCache> Create(
            string id,
            string hostNameOrAddress,
            IPAddress ipAddress)
        {
            var list = new List<NetDnsIpAddressCache>();
            if (ipAddress.IsIPv4MappedToIPv6)
            {
                var ip = ipAddress.MapToIPv4();
                list.Add(CreateIp(id, hostNameOrAddress, ip));

                // The address is already IPv6, so this keeps the mapped form ::ffff:192.0.2.1.
                // That entry is stored with IsIpv4MappedToIpv6 true and family InterNetworkV6.
                var ipv6 = ipAddress.MapToIPv6();
                list.Add(CreateIp(id, hostNameOrAddress, ipv6));
            }
            else
            {
                list.Add(CreateIp(id, hostNameOrAddress, ipAddress));
            }

            return list;
        }

        /// <summary>
        /// Builds one cache entry from an address. The flags are read from that exact address, so
        /// the IPv4 and IPv6 forms of one mapped address get different flag values.
        /// </summary>
        private static NetDnsIpAddressCache CreateIp(
            string id,
            string hostNameOrAddress,
            IPAddress ipAddress)
        {
            var ip = new NetDnsIpAddressCache
            {
                Id = id,
                HostNameOrAddress = hostNameOrAddress,
                Address = ipAddress.ToString(),
                AddressFamilyStr = ipAddress.AddressFamily.ToString(),
                IsIpv4MappedToIpv6 = ipAddress.IsIPv4MappedToIPv6,
                IsIPv6LinkLocal = ipAddress.IsIPv6LinkLocal,
                IsIPv6Multicast = ipAddress.IsIPv6Multicast,
                IsIPv6SiteLocal = ipAddress.IsIPv6SiteLocal,
                IsIPv6Teredo = ipAddress.IsIPv6Teredo
            };

            // IPAddress.ScopeId throws SocketException for IPv4 addresses, so it is read only for
            // IPv6. IPv4 entries keep ScopeId 0.
            if (ipAddress.AddressFamily == AddressFamily.InterNetworkV6)
                ip.ScopeId = ipAddress.ScopeId;
            return ip;
        }
    }

    public sealed class NetDnsIpAddress : RealmObject
    {
        /// <summary>
        /// This is an index, not a primary key. Several rows can share one Id, such as the IPv4 and
        /// IPv6 rows made from one mapped address.
        /// </summary>
        [Indexed]
        public string Id { get; set; }

        [Indexed]
        public string HostNameOrAddress { get; set; }

        public string Address { get; set; }

        public string AddressFamilyStr { get; set; }

        /// <summary>
        /// This is computed from the stored AddressFamilyStr on each read and has no setter. The
        /// string must therefore hold an AddressFamily name, as CreateIp writes it.
        /// </summary>
        public AddressFamily AddressFamily => SdConvert.GetEnum<AddressFamily>(AddressFamilyStr);

        public bool IsIpv4MappedToIpv6 { get; set; }

        public bool IsIPv6LinkLocal { get; set; }

        public bool IsIPv6Multicast { get; set; }

        public bool IsIPv6SiteLocal { get; set; }

        public bool IsIPv6Teredo { get; set; }

        public long ScopeId { get; set; }

        /// <summary>
        /// Collects every stored address recorded under the given id. The result is empty when the
        /// id has no rows, and the order follows the reader's result set.
        /// </summary>
        public static List<string> GetAddresses(
            string id,
            IDbReader dbReader)
        {
            var list = new List<string>();
            // The filter runs on Id, which carries an index.
            foreach (var p in dbReader.All<NetDnsIpAddress>().Where(p => p.Id == id))
            {
                list.Add(p.Address);
            }
            return list;
        }
    }

    /// <summary>
    /// Plain in-memory form of NetIcmpV4Statistics, holding ICMPv4 counters as longs.
    /// </summary>
    public sealed class NetIcmpV4StatisticsCache : IRealmObjectCache
    {
        [PrimaryKey]
        public string Id { get; set; }

        /// <summary>The number of ICMPv4 Address Mask Reply messages that were received.</summary>
        [Description("The number of ICMPv4 Address Mask Reply messages that were received.")]
        public long AddressMaskRepliesReceived { get; set; }

        /// <summary>The number of ICMPv4 Address Mask Reply messages that were sent.</summary>
        [Description("The number of ICMPv4 Address Mask Reply messages that were sent.")]
        public long AddressMaskRepliesSent { get; set; }

        /// <summary>The number of ICMPv4 Address Mask Request messages that were received.</summary>
        [Description("The number of ICMPv4 Address Mask Request messages that were received.")]
        public long AddressMaskRequestsReceived { get; set; }

        /// <summary>The number of ICMPv4 Address Mask Request messages that were sent.</summary>
        [Description("The number of ICMPv4 Address Mask Request messages that were sent.")]
        public long AddressMaskRequestsSent { get; set; }

        /// <summary>The number of ICMPv4 messages that were received because of a packet having an unreachable address in its destination.</summary>
        [Description("The number of ICMPv4 messages that were received because of a packet having an unreachable address in its destination.")]
        public long DestinationUnreachableMessagesReceived { get; set; }

        /// <summary>The number of ICMPv4 messages that were sent because of a packet having an unreachable address in its destination.</summary>
        [Description("The number of ICMPv4 messages that were sent because of a packet having an unreachable address in its destination.")]
        public long DestinationUnreachableMessagesSent { get; set; }

        /// <summary>The number of ICMPv4 Echo Reply messages that were received.</summary>
        [Description("The number of ICMPv4 Echo Reply messages that were received.")]
        public long EchoRepliesReceived { get; set; }

        /// <summary>The number of ICMPv4 Echo Reply messages that were sent.</summary>
        [Description("The number of ICMPv4 Echo Reply messages that were sent.")]
        public long EchoRepliesSent { get; set; }

        /// <summary>The number of ICMPv4 Echo Request messages that were received.</summary>
        [Description("The number of ICMPv4 Echo Request messages that were received.")]
        public long EchoRequestsReceived { get; set; }

        /// <summary>The number of ICMPv4 Echo Request messages that were sent.</summary>
        [Description("The number of ICMPv4 Echo Request messages that were sent.")]
        public long EchoRequestsSent { get; set; }

        /// <summary>The number of ICMPv4 error messages that were received.</summary>
        [Description("The number of ICMPv4 error messages that were received.")]
        public long ErrorsReceived { get; set; }

        /// <summary>The number of ICMPv4 error messages that were sent.</summary>
        [Description("The number of ICMPv4 error messages that were sent.")]
        public long ErrorsSent { get; set; }

        /// <summary>The number of Internet Control Message Protocol messages that were received.</summary>
        [Description("The number of Internet Control Message Protocol messages that were received.")]
        public long MessagesReceived { get; set; }

        /// <summary>The number of ICMPv4 messages that were sent.</summary>
        [Description("The number of ICMPv4 messages that were sent.")]
        public long MessagesSent { get; set; }

        /// <summary>The number of ICMPv4 Parameter Problem messages that were received.</summary>
        [Description("The number of ICMPv4 Parameter Problem messages that were received.")]
        public long ParameterProblemsReceived { get; set; }

        /// <summary>The number of ICMPv4 Parameter Problem messages that were sent.</summary>
        [Description("The number of ICMPv4 Parameter Problem messages that were sent.")]
        public long ParameterProblemsSent { get; set; }

        /// <summary>The number of ICMPv4 Redirect messages that were received.</summary>
        [Description("The number of ICMPv4 Redirect messages that were received.")]
        public long RedirectsReceived { get; set; }

        /// <summary>The the number of ICMPv4 Redirect messages that were sent.</summary>
        [Description("The the number of ICMPv4 Redirect messages that were sent.")]
        public long RedirectsSent { get; set; }

        /// <summary>The number of ICMPv4 Source Quench messages that were received.</summary>
        [Description("The number of ICMPv4 Source Quench messages that were received.")]
        public long SourceQuenchesReceived { get; set; }

        /// <summary>The number of ICMPv4 Source Quench messages that were sent.</summary>
        [Description("The number of ICMPv4 Source Quench messages that were sent.")]
        public long SourceQuenchesSent { get; set; }

        /// <summary>The number of ICMPv4 Time Exceeded messages that were received.</summary>
        [Description("The number of ICMPv4 Time Exceeded messages that were received.")]
        public long TimeExceededMessagesReceived { get; set; }

        /// <summary>The number of ICMPv4 Time Exceeded messages that were sent.</summary>
        [Description("The number of ICMPv4 Time Exceeded messages that were sent.")]
        public long TimeExceededMessagesSent { get; set; }

        /// <summary>The number of ICMPv4 Timestamp Reply messages that were received.</summary>
        [Description("The number of ICMPv4 Timestamp Reply messages that were received.")]
        public long TimestampRepliesReceived { get; set; }

        /// <summary>The number of ICMPv4 Timestamp Reply messages that were sent.</summary>
        [Description("The number of ICMPv4 Timestamp Reply messages that were sent.")]
        public long TimestampRepliesSent { get; set; }

        /// <summary>The number of ICMPv4 Timestamp Request messages that were received.</summary>
        [Description("The number of ICMPv4 Timestamp Request messages that were received.")]
        public long TimestampRequestsReceived { get; set; }

        /// <summary>The number of ICMPv4 Timestamp Request messages that were sent.</summary>
        [Description("The number of ICMPv4 Timestamp Request messages that were sent.")]
        public long TimestampRequestsSent { get; set; }

        /// <summary>
        /// The stored object takes its Id from this cache entry, so the Id decides which statistics
        /// row it becomes.
        /// </summary>
        public RealmObject Create()
        {
            return new NetIcmpV4Statistics
            {
                Id = Id,
                AddressMaskRepliesReceived = AddressMaskRepliesReceived,
                AddressMaskRepliesSent = AddressMaskRepliesSent,
                AddressMaskRequestsReceived = AddressMaskRequestsReceived,
                AddressMaskRequestsSent = AddressMaskRequestsSent,
                DestinationUnreachableMessagesReceived = DestinationUnreachableMessagesReceived,
                DestinationUnreachableMessagesSent = DestinationUnreachableMessagesSent,
                EchoRepliesReceived = EchoRepliesReceived,
                EchoRepliesSent = EchoRepliesSent,
                EchoRequestsReceived = EchoRequestsReceived,
                EchoRequestsSent = EchoRequestsSent,
                ErrorsReceived = ErrorsReceived,
                ErrorsSent = ErrorsSent,
                MessagesReceived = MessagesReceived,
                MessagesSent = MessagesSent,
                ParameterProblemsReceived = ParameterProblemsReceived,
                ParameterProblemsSent = ParameterProblemsSent,
                RedirectsReceived = RedirectsReceived,
                RedirectsSent = RedirectsSent,
                SourceQuenchesReceived = SourceQuenchesReceived,
                SourceQuenchesSent = SourceQuenchesSent,
                TimeExceededMessagesReceived = TimeExceededMessagesReceived,
                TimeExceededMessagesSent = TimeExceededMessagesSent,
                TimestampRepliesReceived = TimestampRepliesReceived,
                TimestampRepliesSent = TimestampRepliesSent,
                TimestampRequestsReceived = TimestampRequestsReceived,
                TimestampRequestsSent = TimestampRequestsSent
            };
        }
    }
}
