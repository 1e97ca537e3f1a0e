/*
 * Declares the Windows Firewall with Advanced Security object model. INetFwPolicy2 is the entry
 * point: per-profile state comes from its get_ methods, each called with a NetFwProfileType2 bit.
 * Its Rules and ServiceRestriction.Rules give collections whose items are cast to INetFwRule, and
 * then, for EdgeTraversalOptions, to INetFwRule2. INetFwProducts lists the products that
 * registered with the firewall. Because INetFwPolicy2 is called by slot, adding, removing or
 * reordering any of its members shifts every later slot and calls the wrong method.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace Diag.Collect.Win.Api.Firewall.V2
{
    // Windows Firewall with Advanced Security (netfw.h). INetFwPolicy2 is called through its
    // vtable (its per-profile getters take an argument), so all its slots are declared in the
    // header's order; the others bind through IDispatch by member name.

    [ComImport, Guid("98325047-C671-4174-8D81-DEFCD3F03186"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface INetFwPolicy2
    {
        /// <summary>
        /// Several bits can be set at once: Domain plus Public gives 0x5 when adapters sit on
        /// networks of different types.
        /// </summary>
        NetFwProfileType2 CurrentProfileTypes { get; }

        /// <summary>
        /// Each getter takes a single profile bit. It sits before its setter because the header
        /// lists them in that order.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool get_FirewallEnabled(NetFwProfileType2 profileType);

        /// <summary>
        /// Setters are declared because each one fills a vtable slot. Dropping one would move every
        /// later member onto the wrong slot.
        /// </summary>
        void put_FirewallEnabled(NetFwProfileType2 profileType, [MarshalAs(UnmanagedType.VariantBool)] bool enabled);

        /// <summary>
        /// A VARIANT, marshalled as object.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Struct)]
        object get_ExcludedInterfaces(NetFwProfileType2 profileType);

        void put_ExcludedInterfaces(NetFwProfileType2 profileType, [MarshalAs(UnmanagedType.Struct)] object interfaces);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool get_BlockAllInboundTraffic(NetFwProfileType2 profileType);

        void put_BlockAllInboundTraffic(NetFwProfileType2 profileType, [MarshalAs(UnmanagedType.VariantBool)] bool block);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool get_NotificationsDisabled(NetFwProfileType2 profileType);

        void put_NotificationsDisabled(NetFwProfileType2 profileType, [MarshalAs(UnmanagedType.VariantBool)] bool disabled);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool get_UnicastResponsesToMulticastBroadcastDisabled(NetFwProfileType2 profileType);

        void put_UnicastResponsesToMulticastBroadcastDisabled(NetFwProfileType2 profileType, [MarshalAs(UnmanagedType.VariantBool)] bool disabled);

        /// <summary>
        /// Items are INetFwRule objects.
        /// </summary>
        INetFwRules Rules { [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// Its Rules are the service-restriction rules, kept apart from the ordinary rule list.
        /// </summary>
        INetFwServiceRestriction ServiceRestriction { [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// Takes a plain int bitmask, matching the header's long, and the group name as a BSTR.
        /// </summary>
        void EnableRuleGroup(int profileTypesBitmask, [MarshalAs(UnmanagedType.BStr)] string group, [MarshalAs(UnmanagedType.VariantBool)] bool enable);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool IsRuleGroupEnabled(int profileTypesBitmask, [MarshalAs(UnmanagedType.BStr)] string group);

        /// <summary>
        /// Resets the machine's local firewall policy to its defaults; unlike the getters, calling
        /// it changes system state.
        /// </summary>
        void RestoreLocalFirewallDefaults();

        /// <summary>
        /// The action applied to traffic that no rule matches in the given profile.
        /// </summary>
        NetFwAction get_DefaultInboundAction(NetFwProfileType2 profileType);

        void put_DefaultInboundAction(NetFwProfileType2 profileType, NetFwAction action);

        NetFwAction get_DefaultOutboundAction(NetFwProfileType2 profileType);

        void put_DefaultOutboundAction(NetFwProfileType2 profileType, NetFwAction action);

        /// <summary>
        /// Unlike IsRuleGroupEnabled, this takes no profile bitmask: it asks about the profiles
        /// currently active.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool get_IsRuleGroupCurrentlyEnabled([MarshalAs(UnmanagedType.BStr)] string group);

        /// <summary>
        /// GroupPolicyOverride means policy from Group Policy takes precedence over local changes.
        /// This is the last slot declared.
        /// </summary>
        NetFwModifyState LocalPolicyModifyState { get; }
    }

    [ComImport, Guid("8267BBE3-F890-491C-B7B6-2DB1EF0E5D2B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwServiceRestriction
    {
        /// <summary>
        /// Only Rules is declared; binding is by name, so the missing members do not matter here.
        /// </summary>
        INetFwRules Rules { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    /// <summary>A collection, enumerated through its _NewEnum (the runtime binds IEnumerable to it).</summary>
    [ComImport, Guid("9C4C6277-5027-441E-AFAE-CA1F542DA009"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwRules : IEnumerable
    {
        /// <summary>
        /// Gives the rule count without enumerating the collection.
        /// </summary>
        int Count { get; }
    }

    [ComImport, Guid("AF230D27-BABA-4E42-ACED-F524F22CFCE2"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwRule
    {
        string Name { get; }

        string Description { get; }

        string ApplicationName { get; }

        string ServiceName { get; }

        /// <summary>
        /// Holds the protocol number, so numbers other than 6, 17 and 256 still come back as their
        /// integer value in the enum.
        /// </summary>
        NetFwIpProtocol Protocol { get; }

        /// <summary>
        /// The port strings are comma-separated lists of ports, ranges or keywords.
        /// </summary>
        string LocalPorts { get; }

        string RemotePorts { get; }

        string LocalAddresses { get; }

        string RemoteAddresses { get; }

        string IcmpTypesAndCodes { get; }

        /// <summary>
        /// In is 1 and Out is 2; there is no zero value.
        /// </summary>
        NetFwRuleDirection Direction { get; }

        /// <summary>
        /// A VARIANT holding the interfaces the rule applies to, exposed as object.
        /// </summary>
        object Interfaces { get; }

        string InterfaceTypes { get; }

        bool Enabled { get; }

        string Grouping { get; }

        /// <summary>
        /// A bitmask of profile bits; All (0x7FFFFFFF) means every profile.
        /// </summary>
        NetFwProfileType2 Profiles { get; }

        bool EdgeTraversal { get; }

        NetFwAction Action { get; }
    }

    /// <summary>
    /// A rule from Rules is cast to this interface to read EdgeTraversalOptions. That value refines
    /// the bool EdgeTraversal with DeferToApp and DeferToUser.
    /// </summary>
    [ComImport, Guid("9C27C8DA-189B-4DDE-89F7-8B39A316782C"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwRule2
    {
        NetFwEdgeTraversalType EdgeTraversalOptions { get; }
    }

    [ComImport, Guid("39EB36E0-2097-40BD-8AF2-63A13B525362"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwProducts : IEnumerable
    {
        int Count { get; }
    }

    [ComImport, Guid("71881699-18F4-458B-B892-3FFCE5E07F75"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwProduct
    {
        /// <summary>
        /// A VARIANT, exposed as object, holding the rule categories the product registered, as
        /// NetFwRuleCategory values.
        /// </summary>
        object RuleCategories { get; }

        string DisplayName { get; }

        /// <summary>
        /// The path of the signed executable the product registered with.
        /// </summary>
        string PathToSignedProductExe { get; }
    }
}
