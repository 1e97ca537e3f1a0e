/*
 * Describes one Winsock protocol catalog entry as a Realm object. Address family, socket type and
 * protocol are each kept as a raw string plus a paired Str string. Three read-only properties turn
 * the raw strings into the nested enums through SdConvert.GetEnum. Counts and lengths are stored
 * as ints. The enum values follow the Winsock numeric constants of the same names, so their
 * numbers should stay as they are.
 */
using System;
using Diag.Lib;
using Realms;

namespace Diag.Database.Models.Network
{
    /// <summary>
    /// Keeps every member from being stripped by the linker, since Realm reaches the properties by
    /// reflection.
    /// </summary>
    [Preserve(AllMembers = true, Conditional = false)]
    public sealed class NetWsaProtocol : RealmObject
    {
        /// <summary>
        /// Holds the enums only; the entry stores no enum values, and they exist just for the
        /// derived properties below.
        /// </summary>
        public class Enums
        {
            public enum AddressFamilyType
            {
                AF_UNSPEC = 0,
                AF_UNIX = 1,
                AF_INET = 2,
                AF_IMPLINK = 3,
                AF_PUP = 4,
                AF_CHAOS = 5,
                AF_IPX = 6,
                AF_ISO = 7,
                AF_ECMA = 8,
                AF_DATAKIT = 9,
                AF_CCITT = 10,
                AF_SNA = 11,
                AF_DECnet = 12,
                AF_DLI = 13,
                AF_LAT = 14,
                AF_HYLINK = 15,
                AF_APPLETALK = 16,
                AF_NETBIOS = 17,
                AF_VOICEVIEW = 18,
                AF_FIREFOX = 19,
                AF_UNKNOWN1 = 20,
                AF_BAN = 21,
                AF_ATM = 22,
                AF_INET6 = 23,
                AF_CLUSTER = 24,
                AF_12844 = 25,
                AF_IRDA = 26,
                /// <summary>
                /// No member has the value 27, so a raw value of 27 becomes an unnamed
                /// AddressFamilyType value.
                /// </summary>
                AF_NETDES = 28,
                AF_TCNPROCESS = 29,
                AF_TCNMESSAGE = 30,
                AF_ICLFXBM = 31,
                AF_BTH = 32,
                AF_LINK = 33,
                AF_HYPERV = 34,
                AF_MAX = 35
            }

            public enum ProtocolType
            {
                IPPROTO_HOPOPTS = 0,
                IPPROTO_ICMP = 1,
                IPPROTO_IGMP = 2,
                IPPROTO_GGP = 3,
                IPPROTO_IPV4 = 4,
                IPPROTO_ST = 5,
                IPPROTO_TCP = 6,
                IPPROTO_CBT = 7,
                IPPROTO_EGP = 8,
                IPPROTO_IGP = 9,
                IPPROTO_PUP = 12,
                IPPROTO_UDP = 17,
                IPPROTO_IDP = 22,
                IPPROTO_RDP = 27,
                IPPROTO_IPV6 = 41,
                IPPROTO_ROUTING = 43,
                IPPROTO_FRAGMENT = 44,
                IPPROTO_ESP = 50,
                IPPROTO_AH = 51,
                IPPROTO_ICMPV6 = 58,
                IPPROTO_NONE = 59,
                IPPROTO_DSTOPTS = 60,
                IPPROTO_ND = 77,
                IPPROTO_ICLFXBM = 78,
                IPPROTO_PIM = 103,
                IPPROTO_PGM = 113,
                IPPROTO_L2TP = 115,
                IPPROTO_SCTP = 132,
                IPPROTO_RAW = 255,
                /// <summary>
                /// IPPROTO_MAX and IPPROTO_RESERVED_MAX are bounds rather than protocols; members
                /// above 255 sit past the range of a single byte.
                /// </summary>
                IPPROTO_MAX = 256,
                IPPROTO_RESERVED_RAW = 257,
                IPPROTO_RESERVED_IPSEC = 258,
                IPPROTO_RESERVED_IPSECOFFLOAD = 259,
                IPPROTO_RESERVED_WNV = 260,
                IPPROTO_RESERVED_MAX = 261
            }

            public enum SocketType
            {
                /// <summary>
                /// No member has the value zero, so default(SocketType) is an unnamed value.
                /// </summary>
                SOCK_STREAM = 1,
                SOCK_DGRAM = 2,
                SOCK_RAW = 3,
                SOCK_RDM = 4,
                SOCK_SEQPACKET = 5
            }
        }

        /// <summary>
        /// DoNotNotify stops PropertyChanged weaving from adding change events to these stored
        /// properties.
        /// </summary>
        [PropertyChanged.DoNotNotify, Preserve] public string EntryType { get; set; }
        [PropertyChanged.DoNotNotify, Preserve] public string Description { get; set; }
        [PropertyChanged.DoNotNotify, Preserve] public string ProviderId { get; set; }
        [PropertyChanged.DoNotNotify, Preserve] public int EntryId { get; set; }
        [PropertyChanged.DoNotNotify, Preserve] public int Version { get; set; }
        /// <summary>
        /// The raw value that AddressFamilyType parses; AddressFamilyStr is stored beside it but is
        /// never read by the enum properties.
        /// </summary>
        [PropertyChanged.DoNotNotify, Preserve] public string AddressFamily { get; set; }
        [PropertyChanged.DoNotNotify, Preserve] public string AddressFamilyStr { get; set; }
        /// <summary>
        /// Getter-only, so Realm does not persist it; it is parsed again on every read, and what
        /// comes back for empty or unknown text depends on SdConvert.GetEnum.
        /// </summary>
        public Enums.AddressFamilyType AddressFamilyType => SdConvert.GetEnum<Enums.AddressFamilyType>(AddressFamily);
        [PropertyChanged.DoNotNotify, Preserve] public int MaxLength { get; set; }
        [PropertyChanged.DoNotNotify, Preserve] public int MinLength { get; set; }
        [PropertyChanged.DoNotNotify, Preserve] public string Socket { get; set; }
        [PropertyChanged.DoNotNotify, Preserve] public string SocketStr { get; set; }
        /// <summary>
        /// Parsed from Socket, not from SocketStr, on every read, and never stored.
        /// </summary>
        public Enums.SocketType SocketType => SdConvert.GetEnum<Enums.SocketType>(Socket);
        [PropertyChanged.DoNotNotify, Preserve] public string Protocol { get; set; }
        [PropertyChanged.DoNotNotify, Preserve] public string ProtocolStr { get; set; }
        /// <summary>
        /// Parsed from Protocol, not from ProtocolStr, on every read, and never stored.
        /// </summary>
        public Enums.ProtocolType ProtocolType => SdConvert.GetEnum<Enums.ProtocolType>(Protocol);
        [PropertyChanged.DoNotNotify, Preserve] public int ChainLength { get; set; }

    }
}
