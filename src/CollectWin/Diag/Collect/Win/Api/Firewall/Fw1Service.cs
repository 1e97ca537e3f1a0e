/*
 * Wraps one version-1 firewall service for a profile. The constructor copies the service's
 * settings into a cache record and gives it a number from a counter shared by all instances. Store
 * queues that record, followed by one record per globally open port. Ports are read from the
 * service lazily on first request and then kept, and each port carries the service's number so it
 * can be linked back to its service.
 */
using Diag.Collect.Win.Api.Firewall.V1;
using Diag.Database.Models.Win;
using Seltabex.Database.Models.Win;
using Diag.Script;
using System;
using System.Collections.Generic;

namespace Diag.Collect.Win.Api.Firewall
{
    public class Fw1Service
    {
        /// <summary>
        /// Shared by every instance and never reset, so ids keep rising across profiles and across
        /// repeated collections in the same process.
        /// </summary>
        private static int _id;
        INetFwService _service;
        NetFwProfileType _profileType;
        private List<Fw1OpenPort> m_ports = null;
        private WinFirewall1ServiceCache _firewall1Service = new WinFirewall1ServiceCache();

        internal Fw1Service(INetFwService service, NetFwProfileType profileType)
        {
            _service = service;
            _profileType = profileType;
            _firewall1Service.Id = _id++;
            _firewall1Service.Profile = profileType.ToString();
            _firewall1Service.IsCustomized = service.Customized;
            _firewall1Service.IsEnabled = service.Enabled;
            _firewall1Service.IpVersion = service.IpVersion.ToString();
            _firewall1Service.Name = service.Name;
            _firewall1Service.RemoteAddresses = service.RemoteAddresses;
            _firewall1Service.Scope = service.Scope.ToString();
            _firewall1Service.Type = service.Type.ToString();
        }
        public List<Fw1OpenPort> GetOpenPorts()
        {
            if (m_ports == null)
                FillOpenPorts();

            return m_ports;
        }

        private void FillOpenPorts()
        {
            m_ports = new List<Fw1OpenPort>();

            if (_service != null)
            {
                foreach (INetFwOpenPort netFwPort in _service.GloballyOpenPorts)
                    m_ports.Add(new Fw1OpenPort(netFwPort, _profileType, _firewall1Service.Id));
            }
        }

        internal void Store(WindowsFirewall windowsFirewall, Message message)
        {
            windowsFirewall.RealmObjects.Enqueue(_firewall1Service);
            foreach (var port in GetOpenPorts())
            {
                port.Store(windowsFirewall);
            }
        }
    }
}
