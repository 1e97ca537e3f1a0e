/*
 * Carries one network interface together with its IP records and the default gateway that
 * NicMapTesterIp4 selects; the testers read and update this shared object.
 */
using System.Collections.Generic;
using System.Net;
using Diag.Database.Models.Network;

namespace Diag.Reports.Msft.Os.Findings.InternetConnection
{
    public class NicMap
    {
        public NetNicCache Nic { get; set; }
        public NetNicIpCache NicIp { get; set; }
        public NetNicIpAddressCache NicIpAddress { get; set; }
        public IPAddress DefaultGateway { get; set; }
        public int DefaultGatewayInterface { get; set; }
        public List<NetNicIpCache> NicIps { get; set; } = new List<NetNicIpCache>();
        public List<NetNicIpAddressCache> NicIpAddresses { get; set; } = new List<NetNicIpAddressCache>();

        public NicMap(NetNicCache nic)
        {
            Nic = nic;
        }

        /// <summary>
        /// Copies references only: both maps share the same NicIps and NicIpAddresses lists, so
        /// adding to one changes the other.
        /// </summary>
        public NicMap(NicMap that)
        {
            Nic = that.Nic;
            NicIp = that.NicIp;
            NicIpAddress = that.NicIpAddress;
            DefaultGateway = that.DefaultGateway;
            DefaultGatewayInterface = that.DefaultGatewayInterface;
            NicIps = that.NicIps;
            NicIpAddresses = that.NicIpAddresses;
        }
    }
}
