/*
 * Runs the IPv4 checks for the NicMapTester it is given, reading its NicMap and ValidIpChecker and
 * appending results to its NicMapTests. TestProblemIPv4 reports addresses inside unauthorised
 * ranges and returns all IPv4 interface addresses. GetValidIPv4 keeps those outside ErrorHigh
 * ranges, and TestValidIPv4 turns the remainder into exactly one routable-address result.
 * TestDefaultGatewayIPv4 records the chosen gateway on the NicMap and relies on the NicIp that
 * TestProblemIPv4 sets.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Diag.Database;
using Diag.Database.Models.Network;

namespace Diag.Reports.Msft.Os.Findings.InternetConnection
{
    /// <summary>
    ///     The IPV4 tests found in msft.sdp.inet related to nicMap are found in this
    ///     class with method names identical to the msft.sdp.inet names.
    /// </summary>
    internal class NicMapTesterIp4
    {
        private NicMapTester _nicMapTester;

        public NicMapTesterIp4(NicMapTester nicMapTester)
        {
            _nicMapTester = nicMapTester;
        }

        internal List<NetNicIpCache> TestProblemIPv4()
        {
            // Collects every IPv4 address entry of type NicIP, whether or not a range check later
            // flags it.
            List<NetNicIpCache> badNetNicIps =
                _nicMapTester.NicMap.NicIps.FindAll(nicip =>
                    nicip.IpType == IpType.NicIP && nicip.AddressFamily == AddressFamily.InterNetwork);

            foreach (NetNicIpCache netNicIp in badNetNicIps)
            {
                TestProblemIPv4(netNicIp);
            }

            if (badNetNicIps.Count > 0)
            {
                // The first IPv4 address becomes the primary address used by the gateway check;
                // with none, NicIp keeps its earlier value.
                _nicMapTester.NicMap.NicIp = badNetNicIps[0];
            }

            return badNetNicIps;
        }

        void TestProblemIPv4(NetNicIpCache ip)
        {
            if (ip.Address == "127.0.0.1")
            {
                return;
            }

            // Find returns the first matching range in list order, so each address adds at most
            // one result; an unparsable Address throws FormatException from IpSubnet.Contains.
            var test = _nicMapTester.ValidIpChecker.UnauthorisedIpv4Ranges.Find(subnet => subnet.Contains(ip.Address));
            if (test != null)
            {
                _nicMapTester.NicMapTests.Add(
                    new NicMapTest(NicMapTest.TestIdType.UnauthorizedIpv4Range, true)
                    {
                        Status = test.ValidationStatus,
                        Information = string.Format(test.ValidationFailMessage, ip.Address, test.AddressRange)
                    });
            }
        }

        internal List<NetNicIpCache> GetValidIPv4(List<NetNicIpCache> ips)
        {
            return ips.FindAll(IsRoutableIPv4);
        }

        /// <summary>
        /// ErrorLow ranges still count as routable; only an ErrorHigh range excludes an address.
        /// </summary>
        bool IsRoutableIPv4(NetNicIpCache addr)
        {
            var test = _nicMapTester.ValidIpChecker.UnauthorisedIpv4Ranges.Find(subnet =>
                subnet.ValidationStatus == Document.Status.ErrorHigh
                && subnet.Contains(addr.Address));
            if (test != null)
            {
                return false;
            }

            return true;
        }

        internal void TestValidIPv4(List<NetNicIpCache> ips)
        {
            // With no routable address the result is ErrorHigh. Otherwise link-local 169.254.
            // addresses are removed from the caller's list in place, and an empty list then gives
            // the DHCP result.
            if (ips.Count == 0)
            {
                _nicMapTester.NicMapTests.Add(new NicMapTest(
                    NicMapTest.TestIdType.ValidIPv4, true)
                {
                    Status = Document.Status.ErrorHigh,
                    Information = ValidIpCheckerStrings.NoRoutableIPv4_LT
                });
                return;
            };
            ips.RemoveAll(p => p.Address.StartsWith("169.254."));
            if (ips.Count == 0)
            {
                _nicMapTester.NicMapTests.Add(new NicMapTest(
                    NicMapTest.TestIdType.ValidIPv4, true)
                {
                    Status = Document.Status.ErrorHigh,
                    Information = ValidIpCheckerStrings.DhcpNotResponding_LT
                });
                return;
            }

            _nicMapTester.NicMapTests.Add(new NicMapTest(
                NicMapTest.TestIdType.ValidIPv4, true)
            {
                Status = Document.Status.Ok,
                Information = ValidIpCheckerStrings.HasRoutableIPv4_LT
            });
        }

        /// <summary>
        /// Finds the NicIpAddress whose NicIpId matches the interface Id, then parses the host
        /// address and IPv4 mask. It accepts each gateway entry for this interface that is IPv4, in
        /// the host's subnet, and not the broadcast, network or host address. A later accepted
        /// gateway replaces an earlier one.
        /// </summary>
        internal List<NetNicIp> TestDefaultGatewayIPv4(List<NetNicIp> ips, List<NetIpRoute> routes)
        {
            NicMap nicMap = _nicMapTester.NicMap;
            nicMap.NicIpAddress = _nicMapTester.NicMap.NicIpAddresses.Find(nicipaddr =>
                nicipaddr.NicIpId == _nicMapTester.NicMap.Nic.Id);
            // Any exception, such as a missing NicIp or NicIpAddress, ends the search and leaves
            // the gateway fields as they stood at that point.
            try
            {
                var hostIpAddress = IPAddress.Parse(nicMap.NicIp.Address);
                var hostIpAddressMask = IPAddress.Parse(nicMap.NicIpAddress.Ip4Mask);
                var hasIPv4Gateway = false;

                foreach (var nicip in nicMap.NicIps.FindAll(nicip =>
                {
                    return nicip.IpType == IpType.Gateway && nicip.Id == nicMap.Nic.Id &&
                           nicip.Address != "0.0.0.0";
                }))
                {
                    if (nicip.AddressFamily != AddressFamily.InterNetwork
                        || !IPAddress.TryParse(nicip.Address, out var gateway)
                        || !gateway.IsInSameSubnet(hostIpAddress, hostIpAddressMask)
                        || gateway.Equals(hostIpAddress.GetBroadcastAddress(hostIpAddressMask))
                        || gateway.Equals(hostIpAddress.GetNetworkAddress(hostIpAddressMask))
                        || gateway.Equals(hostIpAddress))
                    {
                        continue;
                    }

                    nicMap.DefaultGateway = gateway;
                    nicMap.DefaultGatewayInterface = nicMap.Nic.IndexIp4;
                    hasIPv4Gateway = true;
                }

                // Sanity routes
                if (!hasIPv4Gateway && nicMap.NicIpAddress.Ip4Mask == "255.255.255.255")
                {
                    foreach (var route in routes.FindAll(route =>
                    {
                        return route.InterfaceIndex == nicMap.Nic.IndexIp4;
                    }))
                    {
                        if (route.Destination != "0.0.0.0" || route.NetMask != "0.0.0.0")
                        {
                            continue;
                        }

                        if (route.NextHop == "0.0.0.0" || route.NextHop == nicMap.NicIp.Address)
                        {
                            nicMap.DefaultGateway = IPAddress.Parse("0.0.0.0");
                            nicMap.DefaultGatewayInterface = route.InterfaceIndex;
                        }
                    }
                }
            }
            catch
            {
            }

            return null;
        }
    }
}
