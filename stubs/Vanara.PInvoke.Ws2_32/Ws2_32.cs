// Stand-in for the part of the Vanara.PInvoke.Ws2_32 package that this code calls (not served here):
// the Winsock catalog enumerations against ws2_32.dll.
using System;
using System.Runtime.InteropServices;
using Vanara.InteropServices;

namespace Vanara.PInvoke
{
    public static partial class Ws2_32
    {
        private const string Lib = "ws2_32.dll";

        /// <summary>Protocols (IPPROTO_*; RFCOMM is the Bluetooth protocol number 3).</summary>
        public enum IPPROTO
        {
            IPPROTO_HOPOPTS = 0,
            IPPROTO_ICMP = 1,
            IPPROTO_IGMP = 2,
            IPPROTO_RFCOMM = 3,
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
            IPPROTO_MAX = 256,
            IPPROTO_RESERVED_RAW = 257,
            IPPROTO_RESERVED_IPSEC = 258,
            IPPROTO_RESERVED_IPSECOFFLOAD = 259,
            IPPROTO_RESERVED_WNV = 260,
            IPPROTO_RESERVED_MAX = 261,
        }

        /// <summary>Socket types (SOCK_*).</summary>
        public enum SOCK
        {
            SOCK_STREAM = 1,
            SOCK_DGRAM = 2,
            SOCK_RAW = 3,
            SOCK_RDM = 4,
            SOCK_SEQPACKET = 5,
        }

        /// <summary>Name spaces (NS_*).</summary>
        public enum NS : uint
        {
            NS_ALL = 0,
            NS_SAP = 1,
            NS_NDS = 2,
            NS_PEER_BROWSE = 3,
            NS_SLP = 5,
            NS_DHCP = 6,
            NS_TCPIP_LOCAL = 10,
            NS_TCPIP_HOSTS = 11,
            NS_DNS = 12,
            NS_NETBT = 13,
            NS_WINS = 14,
            NS_NLA = 15,
            NS_BTH = 16,
            NS_LOCALNAME = 19,
            NS_NBP = 20,
            NS_MS = 30,
            NS_STDA = 31,
            NS_NTDS = 32,
            NS_EMAIL = 37,
            NS_PNRPNAME = 38,
            NS_PNRPCLOUD = 39,
            NS_X500 = 40,
            NS_NIS = 41,
            NS_NISPLUS = 42,
            NS_WRQ = 50,
            NS_NETDES = 60,
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WSAPROTOCOLCHAIN
        {
            public int ChainLen;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
            public uint[] ChainEntries;
        }

        /// <summary>One entry of the Winsock protocol catalog (the Unicode WSAPROTOCOL_INFOW).</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WSAPROTOCOL_INFO
        {
            public uint dwServiceFlags1;
            public uint dwServiceFlags2;
            public uint dwServiceFlags3;
            public uint dwServiceFlags4;
            public uint dwProviderFlags;
            public Guid ProviderId;
            public uint dwCatalogEntryId;
            public WSAPROTOCOLCHAIN ProtocolChain;
            public int iVersion;
            public int iAddressFamily;
            public int iMaxSockAddr;
            public int iMinSockAddr;
            public SOCK iSocketType;
            public IPPROTO iProtocol;
            public int iProtocolMaxOffset;
            public int iNetworkByteOrder;
            public int iSecurityScheme;
            public uint dwMessageSize;
            public uint dwProviderReserved;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string szProtocol;
        }

        /// <summary>One installed name-space provider.</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WSANAMESPACE_INFOW
        {
            public Guid NSProviderId;
            public NS dwNameSpace;

            [MarshalAs(UnmanagedType.Bool)]
            public bool fActive;

            public uint dwVersion;
            public StrPtrUni lpszIdentifier;
        }

        /// <summary>
        /// Fills the buffer with the protocol catalog; with too small a buffer it returns -1 and sets
        /// <paramref name="lpdwBufferLength"/> to the size needed.
        /// </summary>
        [DllImport(Lib, EntryPoint = "WSAEnumProtocolsW", CharSet = CharSet.Unicode)]
        public static extern int WSAEnumProtocols(int[] lpiProtocols, IntPtr lpProtocolBuffer, ref uint lpdwBufferLength);

        /// <summary>
        /// Fills the buffer with the name-space providers; with too small a buffer it returns -1 and
        /// sets <paramref name="lpdwBufferLength"/> to the size needed.
        /// </summary>
        [DllImport(Lib, EntryPoint = "WSAEnumNameSpaceProvidersW", CharSet = CharSet.Unicode)]
        public static extern int WSAEnumNameSpaceProviders(ref uint lpdwBufferLength, IntPtr lpnspBuffer);
    }
}
