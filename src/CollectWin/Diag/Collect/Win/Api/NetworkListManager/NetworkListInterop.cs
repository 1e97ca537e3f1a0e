/*
 * Declares the COM interfaces and enum used to read the Network List Manager. The manager hands
 * out an enumerator of connections, each connection gives its network, and the network gives its
 * name, id, times and category.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Diag.Collect.Win.Api.NetworkListManager
{
    // Network List Manager (netlistmgr.h). INetworkConnection and INetwork are called through
    // their vtables, so their slots are declared in the header's order up to the last one used;
    // the manager and the connection enumerator bind through IDispatch by member name.

    /// <summary>NLM_NETWORK_CATEGORY.</summary>
    public enum NlmNetworkCategory
    {
        /// <summary>
        /// Values match NLM_NETWORK_CATEGORY, which INetwork.Category returns mapped onto these
        /// names.
        /// </summary>
        Public = 0,
        Private = 1,
        DomainAuthenticated = 2,
    }

    [ComImport, Guid("DCB00000-570F-4A9B-8D69-199FDBA5723B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetworkListManager
    {
        [return: MarshalAs(UnmanagedType.Interface)]
        IEnumNetworkConnections GetNetworkConnections();
    }

    /// <summary>Enumerated through its _NewEnum (the runtime binds IEnumerable to it).</summary>
    [ComImport, Guid("DCB00006-570F-4A9B-8D69-199FDBA5723B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IEnumNetworkConnections : IEnumerable
    {
    }

    [ComImport, Guid("DCB00005-570F-4A9B-8D69-199FDBA5723B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface INetworkConnection
    {
        [return: MarshalAs(UnmanagedType.Interface)]
        INetwork GetNetwork();

        /// <summary>
        /// VARIANT_BOOL holds true as -1 and false as 0; the marshalling turns it into bool.
        /// </summary>
        bool IsConnectedToInternet { [return: MarshalAs(UnmanagedType.VariantBool)] get; }

        bool IsConnected { [return: MarshalAs(UnmanagedType.VariantBool)] get; }

        int GetConnectivity();

        Guid ConnectionId { get; }

        Guid AdapterId { get; }

        /// <summary>
        /// The domain type comes back as a plain int, with no enum declared for it.
        /// </summary>
        int GetDomainType();
    }

    [ComImport, Guid("DCB00002-570F-4A9B-8D69-199FDBA5723B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface INetwork
    {
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetName();

        void SetName([MarshalAs(UnmanagedType.BStr)] string szNetworkNewName);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDescription();

        void SetDescription([MarshalAs(UnmanagedType.BStr)] string szDescription);

        Guid GetNetworkId();

        int GetDomainType();

        [return: MarshalAs(UnmanagedType.Interface)]
        IEnumNetworkConnections GetNetworkConnections();

        /// <summary>
        /// Two FILETIMEs are split into halves; a time is ((long)high &lt;&lt; 32) | low, so high 1
        /// and low 0 give 4294967296 ticks of 100 ns counted from 1601.
        /// </summary>
        void GetTimeCreatedAndConnected(out uint pdwLowDateTimeCreated, out uint pdwHighDateTimeCreated,
            out uint pdwLowDateTimeConnected, out uint pdwHighDateTimeConnected);

        bool IsConnectedToInternet { [return: MarshalAs(UnmanagedType.VariantBool)] get; }

        bool IsConnected { [return: MarshalAs(UnmanagedType.VariantBool)] get; }

        int GetConnectivity();

        NlmNetworkCategory Category { get; }
    }
}
