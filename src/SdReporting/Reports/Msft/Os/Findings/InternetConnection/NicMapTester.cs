/*
 * Runs the interface checks for one NicMap and appends each result to NicMapTests. The IPv4 and
 * IPv6 helpers receive this tester, so they share the same map, range checker and result list.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Diag.Database.Models.Network;

namespace Diag.Reports.Msft.Os.Findings.InternetConnection
{
    public class NicMapTester
    {
        public ValidIpChecker ValidIpChecker { get; }
        public NicMap NicMap { get; }
        public List<NicMapTest> NicMapTests { get; set; } = new List<NicMapTest>();
        NicMapTesterIp4 _nicMapTesterIp4;
        NicMapTesterIp6 _nicMapTesterIp6;

        public NicMapTester(NicMap nicMap, ValidIpChecker validIpChecker)
        {
            NicMap = nicMap;
            ValidIpChecker = validIpChecker;
            _nicMapTesterIp4 = new NicMapTesterIp4(this);
            _nicMapTesterIp6 = new NicMapTesterIp6(this);
        }

        /// <summary>
        /// Test your interface and all of its IP addresses to determine
        /// if there are any mis-configurations
        /// </summary>
        public void Test()
        {
            // A down interface records only the NicUp result and skips every address check.
            if (!IsNicUp())
            {
                return;
            }

            var badIps = _nicMapTesterIp4.TestProblemIPv4();
            _nicMapTesterIp6.TestProblemIPv6();

            // The list from the IPv4 problem check holds every IPv4 NicIP entry; GetValidIPv4
            // drops those in ErrorHigh ranges before the routable check.
            var validIps = _nicMapTesterIp4.GetValidIPv4(badIps);
            _nicMapTesterIp4.TestValidIPv4(validIps);
        }

        /// <summary>
        /// Tests whether the interface is up.
        /// </summary>
        bool IsNicUp()
        {
            bool isUp = this.NicMap.Nic.Status == OperationalStatus.Up;
            NicMapTests.Add(new NicMapTest(
                NicMapTest.TestIdType.NicUp,
                !isUp));
            return isUp;
        }
    }
}
