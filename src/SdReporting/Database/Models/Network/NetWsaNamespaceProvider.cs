/*
 * Stores one Winsock namespace provider entry in Realm: its description, active flag, provider id,
 * namespace and version. The namespace is kept as text in Namespace, next to a second text column
 * NamespaceStr, and the getter-only NameSpaceType converts Namespace into the nested enum each
 * time it is read. That enum's numbers follow the Windows NS_* constants linked in its comment.
 */
using PropertyChanged;
using Realms;
using System;

namespace Diag.Database.Models.Network
{
    /// <summary>
    /// Preserve on the class and on each member keeps the properties from being trimmed by the
    /// linker, so Realm can still find them at runtime.
    /// </summary>
    [Preserve(AllMembers = true, Conditional = false)]
    public sealed class NetWsaNamespaceProvider : RealmObject
    {
        #region Network 

        [DoNotNotify] 
        [Preserve] 
        public string Description { get; set; }
        
        [DoNotNotify] 
        [Preserve] 
        public bool IsActive { get; set; }
        
        [DoNotNotify] 
        [Preserve] 
        public string ProviderId { get; set; }
        
        [DoNotNotify] 
        [Preserve] 
        public string Namespace { get; set; }
        
        [DoNotNotify] 
        [Preserve] 
        public string NamespaceStr { get; set; }
        
        public class Enums
        {
            /// <summary>
            /// https://docs.microsoft.com/en-us/windows/win32/api/nspapi/ns-nspapi-namespace_info
            /// </summary>
            public enum NameSpaceType
            {
                /// <summary>
                /// The values are fixed codes, not a sequence, and they have gaps: NS_DNS is 0x0c =
                /// 12, and nothing uses 4. Changing a number changes which name that code maps to.
                /// </summary>
                NS_ALL          = 0x00000000,
                NS_SAP          = 0x00000001,
                NS_NDS          = 0x00000002,
                NS_PEER_BROWSE  = 0x00000003,
                NS_SLP          = 0x00000005,
                NS_DHCP         = 0x00000006,
                NS_TCPIP_LOCAL  = 0x0000000a,
                NS_TCPIP_HOSTS  = 0x0000000b,
                NS_DNS          = 0x0000000c,
                NS_NETBT        = 0x0000000d,
                NS_WINS         = 0x0000000e,
                NS_NLA          = 0x0000000f,
                NS_BTH          = 0x00000010,
                NS_LOCALNAME    = 0x00000013,
                NS_NBP          = 0x00000014,
                NS_MS           = 0x0000001e,
                NS_STDA         = 0x0000001f,
                NS_NTDS         = 0x00000020,
                NS_EMAIL        = 0x00000025,
                NS_PNRPNAME     = 0x00000026,
                NS_PNRPCLOUD    = 0x00000027,
                NS_X500         = 0x00000028,
                NS_NIS          = 0x00000029,
                NS_NISPLUS      = 0x0000002A,
                NS_WRQ          = 0x00000032,
                NS_NETDES       = 0x0000003C
            }
        }
        /// <summary>
        /// Reads Namespace, not NamespaceStr, and parses it again on each access.
        /// </summary>
        public Enums.NameSpaceType NameSpaceType => Diag.Lib.SdConvert.GetEnum<Enums.NameSpaceType>(Namespace); 

        [DoNotNotify] 
        [Preserve] 
        public int Version { get; set; }
        #endregion
    }
}
