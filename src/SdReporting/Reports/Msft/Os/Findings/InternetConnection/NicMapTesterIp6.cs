/*
 * Runs the IPv6 address check for the NicMapTester it is given. Each IPv6 NicIP entry except the
 * literal "::1" is matched against the unauthorised IPv6 ranges. The first match adds a result
 * carrying that range's status and formatted message.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Diag.Database;
using Diag.Database.Models.Network;

namespace Diag.Reports.Msft.Os.Findings.InternetConnection
{
    /// <summary>
    ///     The IPV6 tests found in msft.sdp.inet related to nicMap are found in this
    ///     class with method names identical to the msft.sdp.inet names.
    /// </summary>
    internal class NicMapTesterIp6
    {
        private NicMapTester _nicMapTester;

        public NicMapTesterIp6(NicMapTester nicMapTester)
        {
            _nicMapTester = nicMapTester;
        }

        internal List<NetNicIpCache> TestProblemIPv6()
        {
            List<NetNicIpCache> badNetNicIps =
                _nicMapTester.NicMap.NicIps.FindAll(nicip => nicip.IpType == IpType.NicIP && nicip.AddressFamily == AddressFamily.InterNetworkV6);

            foreach (NetNicIpCache netNicIp in badNetNicIps)
            {
                TestProblemIPv6(netNicIp);
            }

            return badNetNicIps;
        }

        void TestProblemIPv6(NetNicIpCache ip)
        {
            // Only this exact text is skipped; an expanded spelling of the loopback address still
            // goes through the range check.
            if (ip.Address == "::1")
            {
                return;
            }

            // The message format receives the address as {0} and the range text as {1}.
            var rangeTest =
                _nicMapTester.ValidIpChecker.UnauthorisedIpv6Ranges.Find(subnet => subnet.Contains(ip.Address));
            if (rangeTest != null)
            {
                _nicMapTester.NicMapTests.Add(
                    new NicMapTest(NicMapTest.TestIdType.UnauthorizedIpv6Range, true)
                    {
                        Status = rangeTest.ValidationStatus,
                        Information = string.Format(rangeTest.ValidationFailMessage, ip.Address, rangeTest.AddressRange)
                    });
            }
        }
    }
}
