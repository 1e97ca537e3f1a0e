/*
 * Reads a legacy firewall profile's settings once in the constructor and packs its fifteen on/off
 * options into a private Flags value through SetFlag. It then copies the profile type, flag text
 * and remote-admin details into a profile cache record. Authorized applications, globally open
 * ports and services are pulled from the COM profile only when first requested, then kept in
 * fields. Store queues the profile record first and then each child record, loading any child list
 * not yet filled, so the profile always precedes its children in the queue.
 */
using Diag.Collect.Win.Api.Firewall.V1;
using Diag.Database.Models.Win;
using Seltabex.Database.Models.Win;
using Diag.Script;

using static Diag.SdOs;
using System;
using System.Collections.Generic;

namespace Diag.Collect.Win.Api.Firewall
{
    /// <summary>
    /// Wraps a legacy firewall profile: boolean settings are packed into one Flags value, and apps,
    /// ports and services are loaded lazily on first request.
    /// </summary>
    public class Fw1Profile
    {
        /// <summary>
        /// Kept after construction so the Fill methods can enumerate the profile's child
        /// collections later.
        /// </summary>
        private INetFwProfile m_profile = null;
        /// <summary>
        /// Starts at None, so an option never set reads as false; the constructor sets every option
        /// once.
        /// </summary>
        private Flags m_flags = Flags.None;

        /// <summary>
        /// Null means not loaded yet; each Fill method replaces null with a list, possibly empty,
        /// so each collection is read from COM at most once.
        /// </summary>
        private List<Fw1AuthorizedApp> m_apps = null;
        private List<Fw1OpenPort> m_ports = null;
        private List<Fw1Service> m_services = null;
        /// <summary>
        /// Filled at the end of the constructor and queued by Store before any child record.
        /// </summary>
        private WinFirewall1ProfileCache _firewall1Profile = new WinFirewall1ProfileCache();

        #region Constructors
        internal Fw1Profile(INetFwProfile profile)
        {
            m_profile = profile;

            // Each setter touches only its own bit, so the order of these assignments does not
            // change the final m_flags.
            ExceptionsNotAllowed = profile.ExceptionsNotAllowed;
            FirewallEnabled = profile.FirewallEnabled;
            NotificationsDisabled = profile.NotificationsDisabled;
            UnicastResponsesToMulticastBroadcastDisabled = profile.UnicastResponsesToMulticastBroadcastDisabled;
            // Type is also handed to every child record so each one records the profile it came
            // from.
            Type = profile.Type;

            INetFwRemoteAdminSettings adminSettings = profile.RemoteAdminSettings;
            RemoteAdminEnabled = adminSettings.Enabled;
            RemoteAdminIpVersion = adminSettings.IpVersion;
            RemoteAdminScope = adminSettings.Scope;
            // The property gets the remote addresses split on ';', while the cache record keeps
            // the unsplit string further down.
            RemoteAdminAddresses = Utilities.Split(adminSettings.RemoteAddresses, ';');

            INetFwIcmpSettings icmpSettings = profile.IcmpSettings;
            AllowInboundEchoRequest = icmpSettings.AllowInboundEchoRequest;
            AllowInboundMaskRequest = icmpSettings.AllowInboundMaskRequest;
            AllowInboundRouterRequest = icmpSettings.AllowInboundRouterRequest;
            AllowInboundTimestampRequest = icmpSettings.AllowInboundTimestampRequest;
            AllowOutboundDestinationUnreachable = icmpSettings.AllowOutboundDestinationUnreachable;
            AllowOutboundPacketTooBig = icmpSettings.AllowOutboundPacketTooBig;
            AllowOutboundParameterProblem = icmpSettings.AllowOutboundParameterProblem;
            AllowOutboundSourceQuench = icmpSettings.AllowOutboundSourceQuench;
            AllowOutboundTimeExceeded = icmpSettings.AllowOutboundTimeExceeded;
            AllowRedirect = icmpSettings.AllowRedirect;

            // Flags is read here after every setter above has run, so it holds the full set of
            // enabled options.
            _firewall1Profile.Type = profile.Type.ToString();
            // Flags is a [Flags] enum, so ToString lists the set names joined by commas. For
            // example, with only FirewallEnabled (1) and AllowRedirect (16384) set, m_flags is
            // 16385 and prints both names. With nothing set it prints None.
            _firewall1Profile.Flags = m_flags.ToString();
            _firewall1Profile.RemoteAdminIpVersion = RemoteAdminIpVersion.ToString();
            _firewall1Profile.RemoteAdminScope = RemoteAdminScope.ToString();
            // The raw semicolon-separated string, not the split array held in
            // RemoteAdminAddresses.
            _firewall1Profile.RemoteAdminAddresse = adminSettings.RemoteAddresses;

            // Drops the COM references to the settings objects once their values are copied.
            adminSettings = null;
            icmpSettings = null;
        }
        #endregion

        #region Public Properties
        public bool ExceptionsNotAllowed
        {
            // Each boolean property is one bit of m_flags; the private setters go through SetFlag
            // so setting false clears the bit.
            get { return ((m_flags & Flags.ExceptionsNotAllowed) != 0); }
            private set { SetFlag(Flags.ExceptionsNotAllowed, value); }
        }

        public bool FirewallEnabled
        {
            get { return ((m_flags & Flags.FirewallEnabled) != 0); }
            private set { SetFlag(Flags.FirewallEnabled, value); }
        }

        public bool NotificationsDisabled
        {
            get { return ((m_flags & Flags.NotificationsDisabled) != 0); }
            private set { SetFlag(Flags.NotificationsDisabled, value); }
        }

        /// <summary>
        /// Not a flag bit; stored as the enum value read from the profile.
        /// </summary>
        public NetFwProfileType Type
        {
            get;
            private set;
        }

        public bool UnicastResponsesToMulticastBroadcastDisabled
        {
            get { return ((m_flags & Flags.UnicastResponsesToMulticastBroadcastDisabled) != 0); }
            private set { SetFlag(Flags.UnicastResponsesToMulticastBroadcastDisabled, value); }
        }

        public bool RemoteAdminEnabled
        {
            get { return ((m_flags & Flags.RemoteAdminEnabled) != 0); }
            private set { SetFlag(Flags.RemoteAdminEnabled, value); }
        }

        /// <summary>
        /// The IP version, scope and addresses are stored as their own values rather than as bits,
        /// since they are not on/off options.
        /// </summary>
        public NetFwIpVersion RemoteAdminIpVersion
        {
            get;
            private set;
        }

        public string[] RemoteAdminAddresses
        {
            get;
            private set;
        }

        public NetFwScope RemoteAdminScope
        {
            get;
            private set;
        }

        public bool AllowInboundEchoRequest
        {
            get { return ((m_flags & Flags.AllowInboundEchoRequest) != 0); }
            private set { SetFlag(Flags.AllowInboundEchoRequest, value); }
        }

        public bool AllowInboundMaskRequest
        {
            get { return ((m_flags & Flags.AllowInboundMaskRequest) != 0); }
            private set { SetFlag(Flags.AllowInboundMaskRequest, value); }
        }

        public bool AllowInboundRouterRequest
        {
            get { return ((m_flags & Flags.AllowInboundRouterRequest) != 0); }
            private set { SetFlag(Flags.AllowInboundRouterRequest, value); }
        }

        public bool AllowInboundTimestampRequest
        {
            get { return ((m_flags & Flags.AllowInboundTimestampRequest) != 0); }
            private set { SetFlag(Flags.AllowInboundTimestampRequest, value); }
        }

        public bool AllowOutboundDestinationUnreachable
        {
            get { return ((m_flags & Flags.AllowOutboundDestinationUnreachable) != 0); }
            private set { SetFlag(Flags.AllowOutboundDestinationUnreachable, value); }
        }

        public bool AllowOutboundPacketTooBig
        {
            get { return ((m_flags & Flags.AllowOutboundPacketTooBig) != 0); }
            private set { SetFlag(Flags.AllowOutboundPacketTooBig, value); }
        }

        public bool AllowOutboundParameterProblem
        {
            get { return ((m_flags & Flags.AllowOutboundParameterProblem) != 0); }
            private set { SetFlag(Flags.AllowOutboundParameterProblem, value); }
        }

        public bool AllowOutboundSourceQuench
        {
            get { return ((m_flags & Flags.AllowOutboundSourceQuench) != 0); }
            private set { SetFlag(Flags.AllowOutboundSourceQuench, value); }
        }

        public bool AllowOutboundTimeExceeded
        {
            get { return ((m_flags & Flags.AllowOutboundTimeExceeded) != 0); }
            private set { SetFlag(Flags.AllowOutboundTimeExceeded, value); }
        }

        public bool AllowRedirect
        {
            get { return ((m_flags & Flags.AllowRedirect) != 0); }
            private set { SetFlag(Flags.AllowRedirect, value); }
        }

        #endregion
        #region Public Methods
        /// <summary>
        /// Filled once on first call and cached; later calls return the same list even if a
        /// different platformId is passed.
        /// </summary>
        public List<Fw1AuthorizedApp> GetAuthorizedApplications(PlatformId platformId)
        {
            if (m_apps == null)
                FillAuthorizedApplications(platformId);

            return m_apps;
        }

        public List<Fw1OpenPort> GetOpenPorts()
        {
            // Returns only the profile's globally open ports; ports owned by a service are listed
            // through that Fw1Service instead.
            if (m_ports == null)
                FillOpenPorts();

            return m_ports;
        }

        public List<Fw1Service> GetServices()
        {
            if (m_services == null)
                FillServices();

            return m_services;
        }

        #endregion
        #region Private Methods
        /// <summary>
        /// A null profile leaves an empty list rather than null, so callers can always iterate the
        /// result.
        /// </summary>
        private void FillAuthorizedApplications(PlatformId platformId)
        {
            // Assigned before enumerating. If the COM enumeration throws partway, the field keeps
            // the partial list, and later calls return it without reloading.
            m_apps = new List<Fw1AuthorizedApp>();

            if (m_profile != null)
            {
                foreach (INetFwAuthorizedApplication netFwApp in m_profile.AuthorizedApplications)
                    m_apps.Add(new Fw1AuthorizedApp(netFwApp, this.Type, platformId));
            }
        }

        private void FillOpenPorts()
        {
            m_ports = new List<Fw1OpenPort>();

            if (m_profile != null)
            {
                foreach (INetFwOpenPort netFwPort in m_profile.GloballyOpenPorts)
                    m_ports.Add(new Fw1OpenPort(netFwPort, Type));
            }
        }

        private void FillServices()
        {
            m_services = new List<Fw1Service>();

            if (m_profile != null)
            {
                // Each Fw1Service takes the next value of its static counter when built, so
                // service ids follow enumeration order.
                foreach (INetFwService netFwSrv in m_profile.Services)
                    m_services.Add(new Fw1Service(netFwSrv, Type));
            }
        }
        /// <summary>
        /// Queues the profile first, then its apps, services with their ports, and globally open
        /// ports, loading any lists not yet filled.
        /// </summary>
        internal void Store(WindowsFirewall windowsFirewall, Message message, PlatformId platformId)
        {
            // Queued before the children so the profile record precedes its apps, services and
            // ports.
            windowsFirewall.RealmObjects.Enqueue(_firewall1Profile);
            foreach (var authorizedApp in GetAuthorizedApplications(platformId))
            {
                authorizedApp.Store(windowsFirewall);
            }
            foreach (var service in GetServices())
            {
                // Queues the service record followed by that service's own ports.
                service.Store(windowsFirewall, message);
            }
            // Profile-level ports come last, after all services and their ports.
            foreach (var port in GetOpenPorts())
            {
                port.Store(windowsFirewall);
            }
        }
        /// <summary>
        /// Setting ORs the bits in, and clearing ANDs with their complement. For example, with
        /// m_flags 5 (FirewallEnabled and UnicastResponsesToMulticastBroadcastDisabled), clearing
        /// FirewallEnabled gives 5 &amp; ~1 = 4. Setting an already set bit leaves m_flags
        /// unchanged.
        /// </summary>
        private void SetFlag(Flags which_flags, bool new_value)
        {
            if (new_value)
                m_flags |= which_flags;
            else
                m_flags &= ~which_flags;
        }

        private static void DebugBox(string s)
        {
        }
        #endregion
        #region Private Enums
        /// <summary>
        /// One bit per option, so all fifteen booleans fit in one int and print together through
        /// ToString.
        /// </summary>
        [Flags]
        private enum Flags
        {
            None = 0,
            /// <summary>
            /// Each value is a distinct power of two from 1 to 16384, so no two options share a
            /// bit. A further option would take 1 &lt;&lt; 15.
            /// </summary>
            FirewallEnabled = 1 << 0,
            NotificationsDisabled = 1 << 1,
            UnicastResponsesToMulticastBroadcastDisabled = 1 << 2,
            ExceptionsNotAllowed = 1 << 3,
            RemoteAdminEnabled = 1 << 4,
            AllowInboundEchoRequest = 1 << 5,
            AllowInboundMaskRequest = 1 << 6,
            AllowInboundRouterRequest = 1 << 7,
            AllowInboundTimestampRequest = 1 << 8,
            AllowOutboundDestinationUnreachable = 1 << 9,
            AllowOutboundPacketTooBig = 1 << 10,
            AllowOutboundParameterProblem = 1 << 11,
            AllowOutboundSourceQuench = 1 << 12,
            AllowOutboundTimeExceeded = 1 << 13,
            AllowRedirect = 1 << 14,
        };
        #endregion
    }
}
