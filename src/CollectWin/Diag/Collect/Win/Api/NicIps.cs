/*
 * Reads a network interface's unicast addresses and server addresses and stores them as cache
 * records in a shared NicMap. Each unicast address yields two linked records: an IP record with Id
 * "<nicId>.<n>", and an address-detail record carrying lifetimes, origins and mask. Gateway, WINS,
 * DHCP and DNS addresses yield IP records whose Id is the NIC Id itself. The report matches these
 * records by Id prefix and type string. A separate static helper lists this machine's local
 * addresses, filtered by IP version.
 */
using Diag.Collect.Win.Api.Firewall;
using Diag.Database.Models.Network;
using static Diag.LogFile;
using Diag.Reports.Msft.Os.Findings.InternetConnection;
using Diag.Lib;
using Diag.Script;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Diag.Collect.Win.Api
{
    using Lib = Diag.Lib;
    public static class NicIpsStatic
    {
        /// <summary>
        /// IPv4 addresses are included for None or Any, and IPv6 for IPv6 or Any. Cancellation is
        /// rethrown; any other error is logged, sent to telemetry and returned as null, so callers
        /// must handle null.
        /// </summary>
        public static List<IPAddress> GetIPAddresses(Message message, NetFwIpVersion netFwIpVersion)
        {
            try
            {
                List<IPAddress> iPAddresses = new List<IPAddress>();
                foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
                {
                    message.CheckCancellation();
                    foreach (UnicastIPAddressInformation unicastIPAddressInformation in networkInterface.GetIPProperties().UnicastAddresses)
                    {
                        if (netFwIpVersion == NetFwIpVersion.None || netFwIpVersion == NetFwIpVersion.Any)
                        {
                            if (unicastIPAddressInformation.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                iPAddresses.Add(unicastIPAddressInformation.Address);
                            }
                        }
                        if (netFwIpVersion == NetFwIpVersion.IPv6 || netFwIpVersion == NetFwIpVersion.Any)
                        {
                            if (unicastIPAddressInformation.Address.AddressFamily == AddressFamily.InterNetworkV6)
                            {
                                iPAddresses.Add(unicastIPAddressInformation.Address);
                            }
                        }
                    }
                }
                return iPAddresses;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exc)
            {
                LogFile.Current.Write(exc);
                exc.SendTelemetry(new Lib.ObjectName().FullName);
                return null;
            }
        }
    }

    internal class NicIps
    {
        /// <summary>
        /// The shared map that every write appends to; this class only adds to its lists.
        /// </summary>
        NicMap _nicMap;

        #region ModelClass

        enum IpDateType
        {
            Preferred,
            Valid,
            Lease
        }
        enum IpOriginType
        {
            Prefix,
            Suffix
        }

        #endregion ModelClass

        internal NicIps(NicMap nicMap)
        {
            _nicMap = nicMap;
        }

        internal void AddToNicMap(NetworkInterface nic)
        {
            WriteNicIps(nic);
            WriteNicIpServers(nic);
        }

        /// <summary>
        /// The counter gives each address of the NIC a positional Id. For NIC "A" with three
        /// addresses, the Ids are "A.0", "A.1" and "A.2", and the same Id links the IP record to
        /// its detail record.
        /// </summary>
        internal void WriteNicIps(NetworkInterface nic)
        {
            UnicastIPAddressInformationCollection uips = nic.GetIPProperties().UnicastAddresses;
            int i = 0;
            foreach (var uniIp in uips)
            {
                string id = nic.Id + "." + i.ToString();
                WriteIpAddress(id, nic.Id, Database.Models.Network.IpType.NicIP, uniIp.Address);
                WriteNicIpAddress(nic.Id, id, uniIp);
                i++;
            }
        }

        private void WriteNicIpServers(NetworkInterface nic)
        {
            IPInterfaceProperties properties = nic.GetIPProperties();
            // Every gateway record uses the NIC Id as its own Id, so several gateways of one NIC
            // share one Id.
            foreach (GatewayIPAddressInformation gateway in properties.GatewayAddresses)
            {
                WriteIpAddress(nic.Id, nic.Id, Database.Models.Network.IpType.Gateway, gateway.Address);
            }

            WriteNicServerAddresses(nic.Id, Database.Models.Network.IpType.Wins, properties.WinsServersAddresses);
            WriteNicServerAddresses(nic.Id, Database.Models.Network.IpType.DHCP, properties.DhcpServerAddresses);
            WriteNicServerAddresses(nic.Id, Database.Models.Network.IpType.DNS, properties.DnsAddresses);

        }

        private void WriteIpAddress(string id, string nicId, Database.Models.Network.IpType type, IPAddress address)
        {
            switch (type)
            {
                case Database.Models.Network.IpType.DHCP:
                    if (address.ToString().Equals("255.255.255.255"))
                    {
                        return;
                    }
                    break;
                case Database.Models.Network.IpType.Wins:
                    if (address.ToString().Equals("0.0.0.0"))
                    {
                        return;
                    }
                    break;
            }

            NetNicIpCache netIp = new NetNicIpCache()
            {
                Id = id,
                NicId = nicId,
                IpTypeStr = type.ToString(),
                Address = address.ToString(),
                AddressFamilyStr = address.AddressFamily.ToString(),
                IsIPv6LinkLocal = address.IsIPv6LinkLocal,
                IsIPv6Multicast = address.IsIPv6Multicast,
                IsIPv6SiteLocal = address.IsIPv6SiteLocal
            };
            // ScopeId throws for IPv4 addresses, so it is read only for IPv6; a failure there
            // leaves the default value.
            if (address.AddressFamily == AddressFamily.InterNetworkV6)
            {
                try
                {
                    netIp.ScopeId = address.ScopeId;
                }
                catch
                { }
            }

            _nicMap.NicIps.Add(netIp);
        }

        private void WriteNicIpAddress(string id, string nicIpId, UnicastIPAddressInformation uniIp)
        {
            // The first argument is the NIC Id and the second is the per-address Id, so NicId here
            // matches what the report's lease lookup compares against.
            NetNicIpAddressCache netNicIpAddress = new NetNicIpAddressCache()
            {
                NicId = id,
                NicIpId = nicIpId,
                DuplicateAddressDetectionState = uniIp.DuplicateAddressDetectionState.ToString(),
                DuplicateAddressDetectionStateI = (int)uniIp.DuplicateAddressDetectionState,
                AddressPreferredLifetime = GetSecs(uniIp, IpDateType.Preferred),
                AddressValidLifetime = GetSecs(uniIp, IpDateType.Valid),
                DhcpLeaseLifetime = GetSecs(uniIp, IpDateType.Lease),
                Ip4Mask = uniIp.IPv4Mask == null ? string.Empty : uniIp.IPv4Mask.ToString(),
                IsDnsEligible = uniIp.IsDnsEligible,
                IsTransient = uniIp.IsTransient,
                PrefixOrigin = GetIpOrigin(uniIp, IpOriginType.Prefix),
                PrefixOriginI = GetIpOriginI(uniIp, IpOriginType.Prefix),
                SuffixOrigin = GetIpOrigin(uniIp, IpOriginType.Suffix),
                SuffixOriginI = GetIpOriginI(uniIp, IpOriginType.Suffix),
            };

            // Each lifetime in seconds becomes an absolute time from now. For example, a lease
            // lifetime of 86400 sets DhcpLeaseDate one day ahead. A zero, including the fallback
            // from GetSecs, leaves the date unset.
            if (netNicIpAddress.AddressPreferredLifetime != 0)
            {
                netNicIpAddress.AddressPreferredDate = DateTimeOffset.Now + TimeSpan.FromSeconds(netNicIpAddress.AddressPreferredLifetime);
            }
            if (netNicIpAddress.AddressValidLifetime != 0)
            {
                netNicIpAddress.AddressValidDate = DateTimeOffset.Now + TimeSpan.FromSeconds(netNicIpAddress.AddressValidLifetime);
            }
            if (netNicIpAddress.DhcpLeaseLifetime != 0)
            {
                netNicIpAddress.DhcpLeaseDate = DateTimeOffset.Now + TimeSpan.FromSeconds(netNicIpAddress.DhcpLeaseLifetime);
            }

            _nicMap.NicIpAddresses.Add(netNicIpAddress);
        }

        /// <summary>
        /// The lifetime properties can throw where the platform does not support them; any error
        /// yields 0.
        /// </summary>
        private long GetSecs(UnicastIPAddressInformation uniIp, IpDateType ipDateType)
        {
            try
            {
                switch (ipDateType)
                {
                    case IpDateType.Preferred:
                        return uniIp.AddressPreferredLifetime;
                    case IpDateType.Lease:
                        return uniIp.DhcpLeaseLifetime;
                    case IpDateType.Valid:
                        return uniIp.AddressValidLifetime;
                }
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// Stores the numeric enum value next to the text form from GetIpOrigin, with 0 if reading
        /// the origin fails.
        /// </summary>
        private int GetIpOriginI(UnicastIPAddressInformation uniIp, IpOriginType ipOriginType)
        {
            try
            {
                switch (ipOriginType)
                {
                    case IpOriginType.Prefix:
                        return (int)uniIp.PrefixOrigin;
                    case IpOriginType.Suffix:
                        return (int)uniIp.SuffixOrigin;
                }
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// Produces the enum name, such as "Dhcp", that the report compares as text; it returns an
        /// empty string on failure.
        /// </summary>
        private string GetIpOrigin(UnicastIPAddressInformation uniIp, IpOriginType ipOriginType)
        {
            try
            {
                switch (ipOriginType)
                {
                    case IpOriginType.Prefix:
                        var prOriginSt = uniIp.PrefixOrigin;
                        return prOriginSt.ToString();
                    case IpOriginType.Suffix:
                        return uniIp.SuffixOrigin.ToString();
                }
            }
            catch
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Server addresses use the NIC Id both as the record Id and as NicId.
        /// </summary>
        private void WriteNicServerAddresses(string id, Database.Models.Network.IpType type, IPAddressCollection addressList)
        {
            foreach (var i in addressList)
            {
                WriteIpAddress(id, id, type, i);
            }
        }
    }
}
