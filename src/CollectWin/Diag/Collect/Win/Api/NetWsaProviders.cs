/*
 * Gathers the Winsock catalog of transport protocol providers and namespace providers, and
 * enqueues one database cache record per entry. OnExecute runs the protocol pass first and then
 * the namespace pass. Each pass sizes an unmanaged buffer with a first enumeration call, fills it
 * with a second call, and walks the returned array as marshalled structs. Numeric fields are
 * stored both as raw enum text and as a readable label from the static lookup maps. A failure
 * inside one pass is logged and swallowed so the other pass still runs, while cancellation is
 * rethrown up to OnExecute, which turns it into a Canceled result.
 */
using System;
using System.Collections.Generic;
using Diag.Database;
using Diag.Database.Models.Network;
using static Diag.Database.Models.Network.NetWsaProtocol.Enums;
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;
using Diag.Lib;
using Diag.Script;
using static Diag.Script.CmdResult;
using Vanara.InteropServices;
using Vanara.PInvoke;

namespace Diag.Collect.Win.Api {
  public class NetWsaProviders : DbWriteCmd {
    public override string NameSpace { get {return new ObjectName().Namespace;} }
    protected override string InitialTitle { get { return "Collecting Wsa Providers";}}
    
    /// <summary>
    /// Both collectors catch their own non-cancel exceptions, so Ok is returned even after a pass
    /// logged a failure. Only a cancellation, or an exception raised outside those handlers,
    /// reaches the catches below.
    /// </summary>
    protected override CmdResult OnExecute(UserData userData, Message message) {
      try {
        CollectWsaProtocol(message);
        CollectSpaceProviders(message);
        return Ok();
      }
      catch (OperationCanceledException) { return Canceled();
      }
      catch (Exception exception) {
        // The exception is logged before building the result, so the database log keeps the full
        // exception while the result carries only its message text.
        exception.LogDatabase(this);
        return ErrorExceptionReported(exception.Message);
      }
    }

    //----------------------------------------------------------------------------------------------------------------
    private void CollectWsaProtocol(Message message) {
      try {
        uint length = 0;
        // This is the sizing call: with no buffer it does not return entries and writes the needed
        // byte count into length. Its return value is not read; only the updated length matters
        // for the allocation below.
        Ws2_32.WSAEnumProtocols(null, IntPtr.Zero, ref length);
        message.CheckCancellation();

        // The SafeHGlobalHandle frees the unmanaged block when the using block ends, including
        // when building or enqueuing a record throws part way through the loop.
        using (var mem = new SafeHGlobalHandle(length)) {
          // The second call fills the buffer, and its return value is taken as the number of
          // WSAPROTOCOL_INFO entries. That count tells ToEnumerable how many structs to read from
          // the block.
          int count = Ws2_32.WSAEnumProtocols(null, mem, ref length);
          message.CheckCancellation();
          
          // Each pi is one catalog entry, read in the order the entries sit in the buffer.
          foreach (var pi in mem.ToEnumerable<Ws2_32.WSAPROTOCOL_INFO>(count)) {
            // AddressFamily, Protocol and Socket keep the enum text, while the Str fields hold the
            // map labels. For example, an entry with AF_INET, IPPROTO_TCP and SOCK_STREAM gets
            // "IPv4", "TCP" and "Stream". EntryType is derived from the chain length by
            // GetEntryType.
            var protocol = new NetWsaProtocolCache {
              AddressFamily               = ((AddressFamilyType) pi.iAddressFamily).ToString(),
              ChainLength                 = pi.ProtocolChain.ChainLen,
              Description                 = pi.szProtocol,
              EntryId                     = (int) pi.dwCatalogEntryId,
              EntryType                   = GetEntryType(pi.ProtocolChain.ChainLen),
              MaxLength                   = pi.iMaxSockAddr,
              MinLength                   = pi.iMinSockAddr,
              Protocol                    = pi.iProtocol.ToString(),
              ProviderId                  = pi.ProviderId.ToString(),
              Socket                      = pi.iSocketType.ToString(),
              Version                     = pi.iVersion,
              AddressFamilyStr            = GetAddressFamilyType((AddressFamilyType) pi.iAddressFamily),
              ProtocolStr                 = GetProtocol(pi.iProtocol),
              SocketStr                   = GetSocket  (pi.iSocketType),
            };

            // One record is queued per catalog entry, passing message along with it.
            Enqueue(protocol, message);
          }
        }
      }
      catch (OperationCanceledException) { throw; }
      catch (Exception e) {
        // A non-cancel error is only logged. Records queued before the failure stay queued, and
        // CollectSpaceProviders still runs afterwards.
        e.LogDatabase(this);
      }
    }

    /// <summary>
    /// Classifies an entry by comparing its protocol chain length with libBuff, which is 1. A
    /// length of 1 is a base provider, greater than 1 is a chain layered over a base, and 0 or less
    /// is a layered provider. For example, ChainLen 3 takes the second branch and gives
    /// "ProtocolChain layered to base protocol".
    /// </summary>
    private string GetEntryType(int chainLen) =>
      chainLen == libBuff   ? "Base Service Provider"               :
      chainLen >  libBuff   ? $"ProtocolChain layered to base protocol"
      :/* <= 0 */             $"Layered Service Provider";

    //----------------------------------------------------------------------------------------------------------------
    private void CollectSpaceProviders(Message message) {
      try {
        uint length = 0;
        // Same two-call pattern as the protocol pass: this call only writes the byte size needed
        // for the namespace provider array into length.
        Ws2_32.WSAEnumNameSpaceProviders(ref length, IntPtr.Zero);
        message.CheckCancellation();

        using (var mem = new SafeHGlobalHandle(length)) {
          // The return value is used as the number of WSANAMESPACE_INFOW entries to read from mem.
          int count = Ws2_32.WSAEnumNameSpaceProviders(ref length, mem);
          message.CheckCancellation();

          foreach (var np in mem.ToEnumerable<Ws2_32.WSANAMESPACE_INFOW>(count)) {
            // NamespaceStr comes from _mapNs, so NS_DNS gives "Domain Name System", and a
            // namespace id that the map does not list gives "Unknown". IsActive copies the
            // provider's active flag.
            var protocol = new NetWsaNamespaceProviderCache {
              Description                 = (string)np.lpszIdentifier,
              IsActive                    = np.fActive,
              Namespace                   = np.dwNameSpace.ToString(),
              NamespaceStr                = GetNameSpace(np.dwNameSpace),
              ProviderId                  = np.NSProviderId.ToString(),
              Version                     = (int)np.dwVersion
            };

            Enqueue(protocol, message);
          }
        }
      }
      catch (OperationCanceledException) { throw; }
      catch (Exception e) {
        // The error is logged and swallowed as in the protocol pass, so OnExecute still returns Ok
        // after a failure here.
        e.LogDatabase(this);
      }
    }

    //----------------------------------------------------------------------------------------------------------------
    private static Dictionary<AddressFamilyType, string> _mapAddressFamilyType = new Dictionary<AddressFamilyType, string> {
      {AddressFamilyType. AF_UNSPEC       , ""                            },
      {AddressFamilyType. AF_UNIX         , "Unix"                        },
      {AddressFamilyType. AF_INET         , "IPv4"                        },
      {AddressFamilyType. AF_IMPLINK      , "Arpanet IMP"                 },
      {AddressFamilyType. AF_PUP          , "PUP"                         },
      {AddressFamilyType. AF_CHAOS        , "MIT Chaos"                   },
      {AddressFamilyType. AF_IPX          , "IPX / SPX"                   },
      {AddressFamilyType. AF_ISO          , "ISO"                         },
      {AddressFamilyType. AF_ECMA         , "ECMA"                        },
      {AddressFamilyType. AF_DATAKIT      , "DataKit"                     },
      {AddressFamilyType. AF_CCITT        , "CCITT"                       },
      {AddressFamilyType. AF_SNA          , "IBM SNA"                     },
      {AddressFamilyType. AF_DECnet       , "DECnet"                      },
      {AddressFamilyType. AF_DLI          , "DLI"                         },
      {AddressFamilyType. AF_LAT          , "LAT"                         },
      {AddressFamilyType. AF_HYLINK       , "NSC Hyperchannel"            },
      {AddressFamilyType. AF_APPLETALK    , "AppleTalk"                   },
      {AddressFamilyType. AF_NETBIOS      , "NetBIOS"                     },
      {AddressFamilyType. AF_VOICEVIEW    , "VoiceView"                   },
      {AddressFamilyType. AF_FIREFOX      , "Firefox"                     },
      {AddressFamilyType. AF_UNKNOWN1     , ""                            },
      {AddressFamilyType. AF_BAN          , "Banyan"                      },
      {AddressFamilyType. AF_ATM          , "ATM"                         },
      {AddressFamilyType. AF_INET6        , "IPv6"                        },
      {AddressFamilyType. AF_CLUSTER      , "Microsoft Wolfpack"          },
      {AddressFamilyType. AF_12844        , "IEEE 1284.4 WG AF"           },
      {AddressFamilyType. AF_IRDA         , "IrDA"                        },
      {AddressFamilyType. AF_NETDES       , "Network Designers OSI"       },
      {AddressFamilyType. AF_TCNPROCESS   , "TCNPROCESS"                  },
      {AddressFamilyType. AF_TCNMESSAGE   , "TCNMESSAGE"                  },
      {AddressFamilyType. AF_ICLFXBM      , "ICLFXBM"                     },
      {AddressFamilyType. AF_BTH          , "Bluetooth"                   },
      {AddressFamilyType. AF_LINK         , "Link-level Address"          },
      {AddressFamilyType. AF_HYPERV       , "Hyper-V"                     },
      {AddressFamilyType. AF_MAX          , "Max Value"                   },
    };

    /// <summary>
    /// Readable labels for protocol numbers, looked up by GetProtocol. A protocol value that is not
    /// listed yields "Unknown" instead of throwing.
    /// </summary>
    private static Dictionary<Ws2_32.IPPROTO, string> _mapProtocol = new Dictionary<Ws2_32.IPPROTO, string> {
      {Ws2_32.IPPROTO.IPPROTO_HOPOPTS     , "HOPOPTS"                                 },
      {Ws2_32.IPPROTO.IPPROTO_ICMP        , "ICMP"                                    },
      {Ws2_32.IPPROTO.IPPROTO_IGMP        , "IGMP"                                    },
      {Ws2_32.IPPROTO.IPPROTO_RFCOMM      , "Bluetooth RFCOMM"                        },
      {Ws2_32.IPPROTO.IPPROTO_IPV4        , "IPv4"                                    },
      {Ws2_32.IPPROTO.IPPROTO_ST          , "ST"                                      },
      {Ws2_32.IPPROTO.IPPROTO_TCP         , "TCP"                                     },
      {Ws2_32.IPPROTO.IPPROTO_CBT         , "CBT"                                     },
      {Ws2_32.IPPROTO.IPPROTO_EGP         , "EGP"                                     },
      {Ws2_32.IPPROTO.IPPROTO_IGP         , "IGP"                                     },
      {Ws2_32.IPPROTO.IPPROTO_PUP         , "PUP"                                     },
      {Ws2_32.IPPROTO.IPPROTO_UDP         , "UDP"                                     },
      {Ws2_32.IPPROTO.IPPROTO_IDP         , "IDP"                                     },
      {Ws2_32.IPPROTO.IPPROTO_RDP         , "RDP"                                     },
      {Ws2_32.IPPROTO.IPPROTO_IPV6        , "IPv6 Header"                             },
      {Ws2_32.IPPROTO.IPPROTO_ROUTING     , "IPv6 Routing Header"                     },
      {Ws2_32.IPPROTO.IPPROTO_FRAGMENT    , "IPv6 Fragmentation Header"               },
      {Ws2_32.IPPROTO.IPPROTO_ESP         , "IPv6 Encapsulating Security Payload"     },
      {Ws2_32.IPPROTO.IPPROTO_AH          , "IPv6 Authentication Header"              },
      {Ws2_32.IPPROTO.IPPROTO_ICMPV6      , "ICMPv6"                                  },
      {Ws2_32.IPPROTO.IPPROTO_NONE        , "IPv6 no next header"                     },
      {Ws2_32.IPPROTO.IPPROTO_DSTOPTS     , "IPv6 Destination options"                },
      {Ws2_32.IPPROTO.IPPROTO_ND          , "ND"                                      },
      {Ws2_32.IPPROTO.IPPROTO_ICLFXBM     , "ICLFXBM"                                 },
      {Ws2_32.IPPROTO.IPPROTO_PIM         , "PIM"                                     },
      {Ws2_32.IPPROTO.IPPROTO_PGM         , "PGM"                                     },
      {Ws2_32.IPPROTO.IPPROTO_L2TP        , "L2TP"                                    },
      {Ws2_32.IPPROTO.IPPROTO_SCTP        , "SCTP"                                    },
      {Ws2_32.IPPROTO.IPPROTO_RAW         , "RAW"                                     },
      {Ws2_32.IPPROTO.IPPROTO_MAX         , "MAX"                                     },
      {Ws2_32.IPPROTO.IPPROTO_RESERVED_RAW, "Reserved Raw"                            },
      {Ws2_32.IPPROTO.IPPROTO_RESERVED_IPSEC, "IPSEC"                                 },
      {Ws2_32.IPPROTO.IPPROTO_RESERVED_IPSECOFFLOAD, "IPSEC Off Load"                 },
      {Ws2_32.IPPROTO.IPPROTO_RESERVED_WNV, "Reserved WNV"                            },
      {Ws2_32.IPPROTO.IPPROTO_RESERVED_MAX, "Reserved Max"                            },
    };


    /// <summary>
    /// Only the five common socket types have labels here; any other socket type reported by a
    /// provider becomes "Unknown" in SocketStr.
    /// </summary>
    private static Dictionary<Ws2_32.SOCK, string> _mapSock = new Dictionary<Ws2_32.SOCK, string> {
      {Ws2_32.SOCK.SOCK_DGRAM             , "Datagrams"                               },
      {Ws2_32.SOCK.SOCK_RAW               , "Raw"                                     },
      {Ws2_32.SOCK.SOCK_RDM               , "Reliable Datagram Message"               },
      {Ws2_32.SOCK.SOCK_SEQPACKET         , "Seq. Packet"                             },
      {Ws2_32.SOCK.SOCK_STREAM            , "Stream"                                  },
    };

    /// <summary>
    /// Labels for namespace ids, looked up by GetNameSpace for NamespaceStr.
    /// </summary>
    private static Dictionary<Ws2_32.NS, string> _mapNs = new Dictionary<Ws2_32.NS, string> {
      {Ws2_32.NS.NS_ALL                   , "All installed and active namespaces"        },
      {Ws2_32.NS.NS_BTH                   , "Bluetooth"                                  },
      {Ws2_32.NS.NS_DHCP                  , "DHCP"                                       },
      {Ws2_32.NS.NS_DNS                   , "Domain Name System"                         },
      {Ws2_32.NS.NS_EMAIL                 , "Email"                                      },
      {Ws2_32.NS.NS_LOCALNAME             , "Local Name"                                 },
      {Ws2_32.NS.NS_MS                    , "MS"                                         },
      {Ws2_32.NS.NS_NBP                   , "NBP"                                        },
      {Ws2_32.NS.NS_NDS                   , "NDS"                                        },
      {Ws2_32.NS.NS_NETBT                 , "NetBIOS over TCP/IP"                        },
      {Ws2_32.NS.NS_NETDES                , "Network Designers Limited"                  },
      {Ws2_32.NS.NS_NIS                   , "NIS"                                        },
      {Ws2_32.NS.NS_NISPLUS               , "NIS Plus"                                   },
      {Ws2_32.NS.NS_NLA                   , "Network Location Awareness"                 },
      {Ws2_32.NS.NS_NTDS                  , "Windows NT Directory Services"              },
      {Ws2_32.NS.NS_PEER_BROWSE           , "Peer Browse"                                },
      {Ws2_32.NS.NS_PNRPCLOUD             , "Peer-To-Peer for a collection of peer names"},
      {Ws2_32.NS.NS_PNRPNAME              , "Peer-To-Peer for a specific peer name"      },
      {Ws2_32.NS.NS_SAP                   , "SAP"                                        },
      {Ws2_32.NS.NS_SLP                   , "SLP"                                        },
      {Ws2_32.NS.NS_STDA                  , "STDA"                                       },
      {Ws2_32.NS.NS_TCPIP_HOSTS           , "TCPIP Hosts"                                },
      {Ws2_32.NS.NS_TCPIP_LOCAL           , "TCPIP Local"                                },
      {Ws2_32.NS.NS_WINS                  , "Windows Internet Naming Service"            },
      {Ws2_32.NS.NS_WRQ                   , "WRQ"                                        },
      {Ws2_32.NS.NS_X500                  , "X500"                                       },
    };


    /// <summary>
    /// TryGetValue means an unlisted value never throws. AF_UNSPEC and AF_UNKNOWN1 map to an empty
    /// string, which differs from the "Unknown" returned for family values absent from the map.
    /// </summary>
    private string GetAddressFamilyType(AddressFamilyType addressFamilyType) =>
      _mapAddressFamilyType.TryGetValue(addressFamilyType, out var result) ? result : unknown;

    private string GetProtocol (Ws2_32.IPPROTO iProtocol)                  =>
      _mapProtocol.TryGetValue(iProtocol, out var result) ? result  : unknown;

    private string GetSocket   (Ws2_32.SOCK sock)                          =>
      _mapSock.TryGetValue(sock, out var result) ? result : unknown;

    private string GetNameSpace(Ws2_32.NS nameSpace)                       =>
      _mapNs.TryGetValue(nameSpace, out var result) ? result : unknown;

    /// <summary>
    /// Shared fallback label returned by all four lookup helpers.
    /// </summary>
    private const string unknown = "Unknown";
    /// <summary>
    /// The chain length that GetEntryType treats as a base service provider.
    /// </summary>
    private const int    libBuff = 1;
  }
}
