/*
 * Collects the machine's network endpoint tables and global network settings as database cache
 * rows. NetConnections reads the TCP and UDP tables for IPv4 and IPv6 through Network, turns each
 * row into a NetConnectionCache and queues it through the command given to its constructor. Its
 * Status property is shared by the four readers, and Run uses it to stop after a cancellation.
 * NetNicGlobal builds a single NetNicGlobalCache from IPGlobalProperties and caller-supplied IPv4
 * and IPv6 flags. Each property read there is guarded, so one failure leaves a default value
 * instead of aborting.
 */
using System;
using System.Net.NetworkInformation;

using Diag.Database;
using Diag.Database.Models.Network;
using Diag.Script;

namespace Diag.Collect.Win.Api
{
    /// <summary>
    /// OS Network collect information class.
    /// </summary>
    internal class NetConnections
    {
        /// <summary>
        /// Set once by the constructor; all four readers queue their rows through this command, not
        /// through the one passed to Run.
        /// </summary>
        private readonly DbWriteCmd _dbWriteCmd;
       
        /// <summary>
        /// Run status.
        /// </summary>
        internal Status Status { get; set; }

        /// <summary>
        /// Instantiate the instance of the NetConnections class.
        /// </summary>
        /// <param name="dbWriteCmd">Database write command used to queue the collected items.</param>
        public NetConnections(DbWriteCmd dbWriteCmd)
        {
            _dbWriteCmd = dbWriteCmd;
        }

        /// <summary>
        /// The protocols run in a fixed order, TCP4, TCP6, UDP4, UDP6, and after a cancellation the
        /// rest are skipped. The final check turns a run still Running into Ok.
        /// </summary>
        public NetConnections Run(DbWriteCmd dbWriteCmd, Message message)
        {
            // Reset to Running at each call, so a Canceled status from an earlier run does not
            // skip this run's readers.
            Status = Status.Running;

            // The readers catch only cancellation; any other exception leaves Run with Status
            // still Running.
            GetTcp4(dbWriteCmd, message);
            
            if (Status == Status.Running)
                GetTcp6(dbWriteCmd, message);

            if (Status == Status.Running)
                GetUdp4(dbWriteCmd, message);

            if (Status == Status.Running)
                GetUdp6(dbWriteCmd, message);

            if (Status == Status.Running)
                Status = Status.Ok;

            return this;
        }

        /// <summary>
        /// Gets TCP IPv4 connection information and queues it for the database.
        /// </summary>
        /// <param name="message">Diagnostic messages object to use.</param>
        private void GetTcp4(DbWriteCmd dbWriteCmd, Message message)
        {
            try
            {
                var rows = Network.GetAllTcp4();
                // A null table is treated as nothing to collect; Status stays Running, so Run
                // continues with the next protocol.
                if (rows == null)
                    return;

                string protocol = Protocol.TCP.ToString();
                int protocolI = (int)Protocol.TCP;
                foreach (var row in rows)
                {
                    // Checked before each row, so a cancellation stops the table part way through;
                    // rows already queued stay queued, and the catch below marks the run Canceled.
                    message.CheckCancellation();

                    // State holds the raw state number as a TcpState name, for example 5 gives
                    // "Established", while StateI keeps the number itself; the ports are cast to
                    // int.
                    var item = new NetConnectionCache
                    {
                        Protocol = protocol,
                        ProtocolI = protocolI,

                        State = ((TcpState)row.state).ToString(),
                        StateI = (int)row.state,
                        LocalAddress = row.LocalAddress.ToString(),
                        LocalPort = (int)row.LocalPort,
                        RemoteAddress = row.RemoteAddress.ToString(),
                        RemotePort = (int)row.RemotePort,
                        ProcessId = row.owningPid
                    };

                    _dbWriteCmd.Enqueue(item, message);
                }
            }
            catch (OperationCanceledException)
            {
                // Only cancellation is caught here; the status change makes Run skip the remaining
                // protocols.
                Status = Status.Canceled;
            }
        }

        /// <summary>
        /// Gets TCP IPv6 connection information and queues it for the database.
        /// </summary>
        /// <param name="message">Diagnostic messages object to use.</param>
        private void GetTcp6(DbWriteCmd dbWriteCmd, Message message)
        {
            try
            {
                var rows = Network.GetAllTcp6();
                if (rows == null)
                    return;

                string protocol = Protocol.TCPv6.ToString();
                int protocolI = (int)Protocol.TCPv6;
                foreach (var row in rows)
                {
                    message.CheckCancellation();

                    // Same as the IPv4 row, plus the local and remote scope IDs that IPv6
                    // addresses carry.
                    var item = new NetConnectionCache
                    {
                        Protocol = protocol,
                        ProtocolI = protocolI,

                        State = ((TcpState)row.state).ToString(),
                        StateI = (int)row.state,

                        LocalAddress = row.LocalAddress.ToString(),
                        LocalPort = (int)row.LocalPort,
                        LocalScopeId = (int)row.localScopeId,
                        RemoteAddress = row.RemoteAddress.ToString(),
                        RemotePort = (int)row.RemotePort,
                        RemoteScopeId = (int)row.remoteScopeId,
                        ProcessId = row.owningPid
                    };

                    _dbWriteCmd.Enqueue(item, message);
                }
            }
            catch (OperationCanceledException)
            {
                Status = Status.Canceled;
            }
        }

        /// <summary>
        /// Gets UDP IPv4 connection information and queues it for the database.
        /// </summary>
        /// <param name="message">Diagnostic messages object to use.</param>
        private void GetUdp4(DbWriteCmd dbWriteCmd, Message message)
        {
            try
            {
                var rows = Network.GetAllUdp4();
                if (rows == null)
                    return;

                string protocol = Protocol.UDP.ToString();
                int protocolI = (int)Protocol.UDP;
                foreach (var row in rows)
                {
                    message.CheckCancellation();

                    // UDP rows have no state or remote endpoint, so only the protocol, local
                    // address, port and owning process are set, and the other fields keep their
                    // defaults.
                    var item =
                        new NetConnectionCache
                        {
                            Protocol = protocol,
                            ProtocolI = protocolI,
                            LocalAddress = row.LocalAddress.ToString(),
                            LocalPort = (int)row.LocalPort,
                            ProcessId = row.owningPid
                        };
                    _dbWriteCmd.Enqueue(item, message);
                }
            }
            catch (OperationCanceledException)
            {
                Status = Status.Canceled;
            }
        }

        /// <summary>
        /// Gets UDP IPv6 connection information and queues it for the database.
        /// </summary>
        /// <param name="message">Diagnostic messages object to use.</param>
        private void GetUdp6(DbWriteCmd dbWriteCmd, Message message)
        {
            try
            {
                var rows = Network.GetAllUdp6();
                if (rows == null)
                    return;

                string protocol = Protocol.UDPv6.ToString();
                int protocolI = (int)Protocol.UDPv6;
                foreach (var row in rows)
                {
                    message.CheckCancellation();

                    // Like the UDP IPv4 row, with the local scope ID added for IPv6.
                    var item =
                        new NetConnectionCache
                        {
                            Protocol = protocol,
                            ProtocolI = protocolI,
                            LocalAddress = row.LocalAddress.ToString(),
                            LocalPort = (int)row.LocalPort,
                            LocalScopeId = (int)row.localScopeId,
                            ProcessId = row.owningPid
                        };
                    _dbWriteCmd.Enqueue(item, message);
                }
            }
            catch (OperationCanceledException)
            {
                Status = Status.Canceled;
            }
        }
    }

    /// <summary>
    /// Builds one row of machine-wide network settings. The availability check is made directly,
    /// while each IPGlobalProperties value goes through a helper that returns a default on failure.
    /// </summary>
    internal class NetNicGlobal
    {
        internal NetNicGlobalCache Create(IPGlobalProperties iPGlobalProperties, bool isAnyIpV4, bool isAnyIpV6)
        {
            // Each helper is keyed by a string that must match one of its case labels exactly; a
            // key that matches no label yields the default.
            return new NetNicGlobalCache
            {
                IsNetworkAvailable = NetworkInterface.GetIsNetworkAvailable(),
                DhcpScopeName = GetNicStrProperty(iPGlobalProperties, "DhcpScopeName"),
                DomainName = GetNicStrProperty(iPGlobalProperties, "DomainName"),
                HostName = GetNicStrProperty(iPGlobalProperties, "HostName"),
                NodeType = GetNicStrProperty(iPGlobalProperties, "NodeType"),
                IsWinsProxyEnabled = GetNicBoolProperty(iPGlobalProperties, "IsWinsProxy"),
                IsAnyIpV4Available = isAnyIpV4,
                IsAnyIpV6Available = isAnyIpV6
            };

        }

        /// <summary>
        /// Returns the requested property, or an empty string when the key is unknown or reading
        /// the property throws; NodeType is stored as its enum name.
        /// </summary>
        private string GetNicStrProperty(IPGlobalProperties iPGlobalProperties, string type)
        {
            try
            {
                switch (type)
                {
                    case "DhcpScopeName": return iPGlobalProperties.DhcpScopeName;
                    case "DomainName": return iPGlobalProperties.DomainName;
                    case "HostName": return iPGlobalProperties.HostName;
                    case "NodeType":
                        {
                            return iPGlobalProperties.NodeType.ToString();
                        }
                }
            }
            catch (Exception) { } // allow execution to continue, the value will be empty

            return string.Empty;
        }

        /// <summary>
        /// Returns false both when IsWinsProxy is false and when the key is unknown or the read
        /// throws, so a false result does not show that the value was actually read.
        /// </summary>
        private bool GetNicBoolProperty(IPGlobalProperties iPGlobalProperties, string type)
        {
            try
            {
                switch (type)
                {
                    case "IsWinsProxy": return iPGlobalProperties.IsWinsProxy;
                }
            }
            catch { }

            return false;
        }
    }
}
