/*
 * Stores one Winsock protocol entry in Realm: entry type, description, provider id, entry id,
 * version, address family, min and max lengths, socket, protocol and chain length. Several values
 * come as pairs: a raw text column and a matching "Str" text column. Only the address family has a
 * typed view. AddressFamilyType parses AddressFamily on each read into the nested enum, whose
 * numbers follow the Winsock AF_* constants. The other pairs stay as text for callers to read.
 */
using PropertyChanged;
using Realms;
using System;

namespace Diag.Database.Models.Network
{
    [Preserve(AllMembers = true, Conditional = false)]
    public sealed class NetWsaProtocol : RealmObject
    {
        #region Database NetWsaProtocol

        [DoNotNotify] 
        [Preserve] 
        public string EntryType { get; set; }
        
        [DoNotNotify] 
        [Preserve] 
        public string Description { get; set; }
        
        [DoNotNotify] 
        [Preserve] 
        public string ProviderId { get; set; }
        
        [DoNotNotify] 
        [Preserve] 
        public int EntryId { get; set; }
        
        [DoNotNotify] 
        [Preserve] 
        public int Version { get; set; }
        
        [DoNotNotify] 
        [Preserve] 
        public string AddressFamily { get; set; }
        
        [DoNotNotify] 
        [Preserve] 
        public string AddressFamilyStr { get; set; }
        
        /// <summary>
        /// Holds the address-family enum that both this model and NetWsaProtocolCache parse into.
        /// </summary>
        public class Enums
        {
            //https://docs.microsoft.com/en-us/windows/win32/api/winsock2/ns-winsock2-wsaprotocol_infoa
            public enum AddressFamilyType
            {
                /// <summary>
                /// Listed out of numeric order: AF_INET is 2 and AF_INET6 is 23. AF_UNKNOWN1 and
                /// AF_UNKNOWN2 fill 1 and 20, and 13 to 15 and 27 have no name.
                /// </summary>
                AF_INET = 2,
                AF_NETBIOS = 17,
                AF_UNSPEC = 0,
                AF_UNKNOWN1 = 1,
                AF_IMPLINK = 3,
                AF_PUP = 4,
                AF_CHAOS = 5,
                AF_IPX = 6,
                AF_OSI = 7,
                AF_ECMA = 8,
                AF_DATAKIT = 9,
                AF_CCITT = 10,
                AF_SNA = 11,
                AF_DECnet = 12,
                AF_APPLETALK = 16,
                AF_VOICEVIEW = 18,
                AF_FIREFOX = 19,
                AF_UNKNOWN2 = 20,
                AF_BAN = 21,
                AF_ATM = 22,
                AF_INET6 = 23,
                AF_CLUSTER = 24,
                AF_12844 = 25,
                AF_IRDA = 26,
                AF_NETDES = 28,
                AF_TCNPROCESS = 29,
                AF_TCNMESSAGE = 30,
                AF_ICLFXBM = 31,
                AF_BTH = 32,
                AF_LINK = 33
            }
        }
        /// <summary>
        /// Parses AddressFamily, never AddressFamilyStr, so the two columns can disagree without
        /// this property showing it.
        /// </summary>
        public Enums.AddressFamilyType AddressFamilyType => Diag.Lib.SdConvert.GetEnum<Enums.AddressFamilyType>(AddressFamily);
        
        /// <summary>
        /// Stored exactly as given; nothing here checks that MinLength is at most MaxLength.
        /// </summary>
        [DoNotNotify] 
        [Preserve] 
        public int MaxLength { get; set; }
        
        [DoNotNotify] 
        [Preserve] 
        public int MinLength { get; set; }
        
        [DoNotNotify] 
        [Preserve] 
        public string Socket { get; set; }
        
        [DoNotNotify] 
        [Preserve] 
        public string SocketStr { get; set; }
        
        [DoNotNotify] 
        [Preserve] 
        public string Protocol { get; set; }
        
        [DoNotNotify] 
        [Preserve] 
        public string ProtocolStr { get; set; }
        
        /// <summary>
        /// Stored as given, with no check on its range.
        /// </summary>
        [DoNotNotify] 
        [Preserve] 
        public int ChainLength { get; set; }
        #endregion
    }
}
