using System;

namespace Diag.Collect.Win.Api.Firewall
{
    // The Windows Firewall enumerations of netfw.h (NET_FW_*), under the names the code uses.

    /// <summary>Windows Firewall 1.0 profiles (NET_FW_PROFILE_TYPE).</summary>
    public enum NetFwProfileType
    {
        Domain = 0,
        Standard = 1,
        Current = 2,
    }

    /// <summary>Windows Firewall with Advanced Security profiles (NET_FW_PROFILE_TYPE2), as bits.</summary>
    [Flags]
    public enum NetFwProfileType2
    {
        None = 0,
        Domain = 0x1,
        Private = 0x2,
        Public = 0x4,
        All = 0x7FFFFFFF,
    }

    /// <summary>NET_FW_IP_VERSION; None is the remaining value (NET_FW_IP_VERSION_MAX), no version given.</summary>
    public enum NetFwIpVersion
    {
        IPv4 = 0,
        IPv6 = 1,
        Any = 2,
        None = 3,
    }

    public enum NetFwScope
    {
        All = 0,
        LocalSubnet = 1,
        Custom = 2,
    }

    public enum NetFwIpProtocol
    {
        Tcp = 6,
        Udp = 17,
        Any = 256,
    }

    public enum NetFwServiceType
    {
        FileAndPrint = 0,
        UPnP = 1,
        RemoteDesktop = 2,
        None = 3,
    }

    public enum NetFwModifyState
    {
        Ok = 0,
        GroupPolicyOverride = 1,
        InboundBlocked = 2,
    }

    public enum NetFwAction
    {
        Block = 0,
        Allow = 1,
    }

    public enum NetFwRuleDirection
    {
        In = 1,
        Out = 2,
    }

    public enum NetFwRuleCategory
    {
        Boot = 0,
        Stealth = 1,
        Firewall = 2,
        ConSec = 3,
    }

    public enum NetFwEdgeTraversalType
    {
        Deny = 0,
        Allow = 1,
        DeferToApp = 2,
        DeferToUser = 3,
    }
}
