/*
 * Copies one legacy-firewall open port into a cache record at construction, storing profile, enums
 * and addresses as strings next to the port number and flags. Store later puts that same record on
 * the firewall's RealmObjects queue. Fw1Profile creates these for profile-wide ports, and
 * Fw1Service creates them for its own ports, passing its service id.
 */
using Diag.Collect.Win.Api.Firewall.V1;
using Diag.Database.Models.Win;
using Seltabex.Database.Models.Win;
using Diag.Script;

namespace Diag.Collect.Win.Api.Firewall
{
    /// <summary>
    /// Snapshot of one globally open port; serviceId 0 marks a profile-level port, a nonzero id
    /// links the port to the service that owns it.
    /// </summary>
    public class Fw1OpenPort
    {
        private WinFirewall1OpenPortCache _winFirewall1OpenPort = new WinFirewall1OpenPortCache();
        internal Fw1OpenPort(INetFwOpenPort port, NetFwProfileType profileType, long serviceId = 0)
        {
            _winFirewall1OpenPort.Profile = profileType.ToString();
            _winFirewall1OpenPort.ServiceId = serviceId;
            _winFirewall1OpenPort.IsBuiltIn = port.BuiltIn;
            _winFirewall1OpenPort.IsEnabled = port.Enabled;
            _winFirewall1OpenPort.IpVersion = port.IpVersion.ToString();
            _winFirewall1OpenPort.Name = port.Name;
            _winFirewall1OpenPort.Port = port.Port;
            _winFirewall1OpenPort.Protocol = port.Protocol.ToString();
            _winFirewall1OpenPort.RemoteAddresses = port.RemoteAddresses;
            _winFirewall1OpenPort.Scope = port.Scope.ToString();
        }

        /// <summary>
        /// Each call enqueues the same record object again, so a port stored twice appears twice in
        /// the queue.
        /// </summary>
        internal void Store(WindowsFirewall windowsFirewall)
        {
            windowsFirewall.RealmObjects.Enqueue(_winFirewall1OpenPort);
        }
    }
}
