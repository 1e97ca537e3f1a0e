/*
 * Declares the Windows Firewall 1.0 object model as COM interfaces. The chain runs from the
 * manager, through LocalPolicy, to a profile read with CurrentProfile or GetProfileByType. From a
 * profile, a caller reaches the remote admin and ICMP settings and three collections. Collection
 * items are plain objects and must be cast to INetFwOpenPort, INetFwService or
 * INetFwAuthorizedApplication. No setters are declared, so this model can only read firewall
 * state.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace Diag.Collect.Win.Api.Firewall.V1
{
    // Windows Firewall 1.0 (netfw.h). The interfaces are dual, so these bind through IDispatch by
    // member name: only the members the code reads are declared. The GUIDs are the IIDs.

    [ComImport, Guid("F7898AF5-CAC4-4632-A2EC-DA06E5111AF2"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwMgr
    {
        /// <summary>
        /// MarshalAs Interface makes the runtime wrap the returned pointer in an object typed to
        /// the declared interface.
        /// </summary>
        INetFwPolicy LocalPolicy { [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// Values 0 to 2 follow NET_FW_PROFILE_TYPE: Domain is 0 and Standard is 1.
        /// </summary>
        NetFwProfileType CurrentProfileType { get; }
    }

    [ComImport, Guid("D46D2478-9AC9-4008-9DC7-5563CE5536CC"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwPolicy
    {
        INetFwProfile CurrentProfile { [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// Takes Domain or Standard to read a profile other than the active one.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        INetFwProfile GetProfileByType(NetFwProfileType profileType);
    }

    [ComImport, Guid("174A0DDA-E9F9-449D-993B-21AB667CA456"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwProfile
    {
        NetFwProfileType Type { get; }

        /// <summary>
        /// True when the firewall filters traffic for this profile.
        /// </summary>
        bool FirewallEnabled { get; }

        /// <summary>
        /// When true, the exception lists (ports, services, applications) are not applied.
        /// </summary>
        bool ExceptionsNotAllowed { get; }

        bool NotificationsDisabled { get; }

        bool UnicastResponsesToMulticastBroadcastDisabled { get; }

        INetFwRemoteAdminSettings RemoteAdminSettings { [return: MarshalAs(UnmanagedType.Interface)] get; }

        INetFwIcmpSettings IcmpSettings { [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// Items are INetFwOpenPort objects that apply to the whole profile.
        /// </summary>
        INetFwOpenPorts GloballyOpenPorts { [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// Items are INetFwService objects; each one carries its own port list.
        /// </summary>
        INetFwServices Services { [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// Items are INetFwAuthorizedApplication objects, one per program allowed through.
        /// </summary>
        INetFwAuthorizedApplications AuthorizedApplications { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport, Guid("D4BECDDF-6F73-4A83-B832-9C66874CD20E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwRemoteAdminSettings
    {
        NetFwIpVersion IpVersion { get; }

        /// <summary>
        /// Only Custom makes RemoteAddresses meaningful. All and LocalSubnet stand for fixed
        /// address sets.
        /// </summary>
        NetFwScope Scope { get; }

        /// <summary>
        /// A comma-separated list of addresses, subnets or keywords.
        /// </summary>
        string RemoteAddresses { get; }

        bool Enabled { get; }
    }

    [ComImport, Guid("A6207B2E-7CDD-426A-951E-5E1CBC5AFEAD"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwIcmpSettings
    {
        /// <summary>
        /// Each of these flags allows or blocks one ICMP message type, in the given direction.
        /// </summary>
        bool AllowOutboundDestinationUnreachable { get; }

        bool AllowRedirect { get; }

        bool AllowInboundEchoRequest { get; }

        bool AllowOutboundTimeExceeded { get; }

        bool AllowOutboundParameterProblem { get; }

        bool AllowOutboundSourceQuench { get; }

        bool AllowInboundRouterRequest { get; }

        bool AllowInboundTimestampRequest { get; }

        bool AllowInboundMaskRequest { get; }

        bool AllowOutboundPacketTooBig { get; }
    }

    /// <summary>A collection, enumerated through its _NewEnum (the runtime binds IEnumerable to it).</summary>
    [ComImport, Guid("C0E9D7FA-E07E-430A-B19A-090CE82D92E2"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwOpenPorts : IEnumerable
    {
        /// <summary>
        /// Gives the item count without enumerating the collection.
        /// </summary>
        int Count { get; }
    }

    [ComImport, Guid("E0483BA0-47FF-4D9C-A6D6-7741D0B195F7"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwOpenPort
    {
        string Name { get; }

        NetFwIpVersion IpVersion { get; }

        /// <summary>
        /// Values are IP protocol numbers: 6 is TCP and 17 is UDP. 256 stands for any protocol.
        /// </summary>
        NetFwIpProtocol Protocol { get; }

        int Port { get; }

        NetFwScope Scope { get; }

        string RemoteAddresses { get; }

        bool Enabled { get; }

        /// <summary>
        /// True for ports the system defines rather than ones added by users or programs.
        /// </summary>
        bool BuiltIn { get; }
    }

    [ComImport, Guid("79649BB4-903E-421B-94C9-79848E79F6EE"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwServices : IEnumerable
    {
        int Count { get; }
    }

    [ComImport, Guid("79FD57C8-908E-4A36-9888-D5B3F0A444CF"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwService
    {
        string Name { get; }

        /// <summary>
        /// Which predefined service this is (FileAndPrint, UPnP or RemoteDesktop), or None.
        /// </summary>
        NetFwServiceType Type { get; }

        /// <summary>
        /// True when the service's settings differ from its defaults.
        /// </summary>
        bool Customized { get; }

        NetFwIpVersion IpVersion { get; }

        NetFwScope Scope { get; }

        string RemoteAddresses { get; }

        bool Enabled { get; }

        /// <summary>
        /// The service's own ports; items are INetFwOpenPort like the profile-wide list.
        /// </summary>
        INetFwOpenPorts GloballyOpenPorts { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport, Guid("644EFD52-CCF9-486C-97A2-39F352570B30"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwAuthorizedApplications : IEnumerable
    {
        int Count { get; }
    }

    [ComImport, Guid("B5E64FFA-C2C5-444E-A301-FB5E00018050"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwAuthorizedApplication
    {
        string Name { get; }

        /// <summary>
        /// The full path of the allowed program's executable.
        /// </summary>
        string ProcessImageFileName { get; }

        NetFwIpVersion IpVersion { get; }

        NetFwScope Scope { get; }

        string RemoteAddresses { get; }

        bool Enabled { get; }
    }
}
