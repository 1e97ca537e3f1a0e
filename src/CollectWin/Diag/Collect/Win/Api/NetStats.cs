/*
 * Takes one IPGlobalProperties snapshot source and enqueues TCP, UDP, IP and ICMP statistics for
 * IPv4 and then for IPv6. That makes up to eight cache rows, each tagged by an Id such as "TcpV4".
 * Within each family, a failure other than cancellation silently skips the remaining rows of that
 * family, but the other family still runs.
 */
using Diag.Database;
using Diag.Database.Models.Network;
using Diag.Lib;
using Diag.Script;
using System;
using System.Net.NetworkInformation;

namespace Diag.Collect.Win.Api
{
    public class NetStats : DbWriteCmd
    {
        public override string NameSpace => new ObjectName().Namespace;

        protected override string InitialTitle => "Collecting Network Statistics";

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                var properties = IPGlobalProperties.GetIPGlobalProperties();

                NetV4(properties, message);

                NetV6(properties, message);

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception ex)
            {
                ex.LogDatabase(this);
                return CmdResult.ErrorExceptionReported(ex.Message);
            }
        }

        private void NetV4(IPGlobalProperties properties, Message message)
        {
            try
            {
                //Tcp v4
                {
                    // The Id tells this row apart from the other TCP row ("TcpV6"), since both use
                    // the same cache type.
                    var item = new NetTcpStatisticsCache() { Id = "TcpV4" };

                    // Properties copies the values of the TcpStatistics object returned by the
                    // call into item, typed as NetTcpStatistics.
                    new Properties<TcpStatistics, NetTcpStatistics>()
                        .Copy(properties.GetTcpIPv4Statistics(), item);

                    Enqueue(item, message);

                    // Checking after each enqueue lets a cancel stop between the statistics groups
                    // instead of only at the end.
                    message.CheckCancellation();
                }

                //Udp v4
                {
                    var item = new NetUdpStatisticsCache() { Id = "UdpV4" };

                    new Properties<UdpStatistics, NetUdpStatistics>()
                        .Copy(properties.GetUdpIPv4Statistics(), item);

                    Enqueue(item, message);

                    message.CheckCancellation();
                }

                //IpGlobal v4
                {
                    var item = new NetIpGlobalStatisticsCache() { Id = "IpV4" };

                    new Properties<IPGlobalStatistics, NetIpGlobalStatistics>()
                        .Copy(properties.GetIPv4GlobalStatistics(), item);

                    Enqueue(item, message);

                    message.CheckCancellation();
                }

                //Icmp v4
                {
                    var item = new NetIcmpV4StatisticsCache() { Id = "IcmpV4" };

                    new Properties<IcmpV4Statistics, NetIcmpV4Statistics>()
                        .Copy(properties.GetIcmpV4Statistics(), item);

                    Enqueue(item, message);

                    message.CheckCancellation();
                }
            }
            catch (OperationCanceledException)
            {
                // Only cancellation leaves NetV4. Any other error ends the IPv4 groups early,
                // keeps the rows already enqueued, and lets NetV6 still run.
                throw;
            }
            catch
            {
                //Ignore            
            }
        }

        /// <summary>
        /// Mirrors NetV4 with the IPv6 statistics calls and "V6" Ids. Its failures are handled the
        /// same way, independently of the IPv4 results.
        /// </summary>
        private void NetV6(IPGlobalProperties properties, Message message)
        {
            try
            {
                //Tcp v6
                {
                    var item = new NetTcpStatisticsCache() { Id = "TcpV6" };

                    new Properties<TcpStatistics, NetTcpStatistics>()
                        .Copy(properties.GetTcpIPv6Statistics(), item);

                    Enqueue(item, message);

                    message.CheckCancellation();
                }

                //Udp v6
                {
                    var item = new NetUdpStatisticsCache() { Id = "UdpV6" };

                    new Properties<UdpStatistics, NetUdpStatistics>()
                        .Copy(properties.GetUdpIPv6Statistics(), item);

                    Enqueue(item, message);

                    message.CheckCancellation();

                }

                //IpGlobal v6
                {
                    var item = new NetIpGlobalStatisticsCache() { Id = "IpV6" };

                    new Properties<IPGlobalStatistics, NetIpGlobalStatistics>()
                        .Copy(properties.GetIPv6GlobalStatistics(), item);

                    Enqueue(item, message);

                    message.CheckCancellation();

                }

                //Icmp v6
                {
                    // ICMPv6 uses its own cache and statistics types, distinct from those used for
                    // ICMPv4.
                    var item = new NetIcmpV6StatisticsCache() { Id = "IcmpV6" };

                    new Properties<IcmpV6Statistics, NetIcmpV6Statistics>()
                        .Copy(properties.GetIcmpV6Statistics(), item);

                    Enqueue(item, message);

                    message.CheckCancellation();
                }
            }
            catch (OperationCanceledException)
            {
                // Rethrown so OnExecute returns Canceled. Other errors drop the remaining IPv6
                // groups without logging.
                throw;
            }
            catch
            {
                //Ignore 
            }
        }

    }
}
