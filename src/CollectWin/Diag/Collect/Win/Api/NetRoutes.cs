/*
 * Collects IPv4 routes from a WMI query of Win32_IP4RouteTable and IPv6 routes by running netsh
 * "interface ipv6 show route verbose" and parsing its text output. Both kinds end up in two public
 * lists of NetIpRouteCache. OnExecute and CollectOutsideScript only fill those lists; nothing is
 * written until AddToQueue hands every route, IPv4 first, to a given DbWriteCmd. This class does
 * not clear the lists, so collecting twice on one instance appends a second copy of each route.
 * Each collector logs and absorbs its own failures and lets only cancellation escape, so one
 * address family can come back empty while the other is kept.
 */
using Diag.Database;
using Diag.Database.Models.Network;
using static Diag.Database.Models.Network.NetIpRoute.Enums;
using Diag.Lib;
using Diag.Script;
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;

namespace Diag.Collect.Win.Api
{
    public class NetRoutes : DbWriteCmd
    {
        public override string NameSpace => new ObjectName().Namespace;

        protected override string InitialTitle => "Collecting Network Sessions";

        /// <summary>
        /// Maps route protocol codes to display labels for RoutingProtocolFullStr. A code that is
        /// not a key here becomes "Internal" in GetRoutingProtocolType.
        /// </summary>
        private static Dictionary<RoutingProtocolType, string> _mapRoutingProtocolType = new Dictionary<RoutingProtocolType, string>()
        {
            { RoutingProtocolType.Other, "Other"},
            { RoutingProtocolType.Local, "Local"},
            { RoutingProtocolType.Interface, "Interface"},
            { RoutingProtocolType.StaticNetworkManagement, "Static (Network management)"},
            { RoutingProtocolType.ICMPRedirect, "ICMP redirect"},
            { RoutingProtocolType.EGP, "EGP"},
            { RoutingProtocolType.GGP, "GGP"},
            { RoutingProtocolType.Hellospeak, "Hellospeak"},
            { RoutingProtocolType.RIP, "RIP"},
            { RoutingProtocolType.IS_IS, "IS-IS"},
            { RoutingProtocolType.ES_IS, "ES-IS"},
            { RoutingProtocolType.IGRP, "IGRP/EIGRP"},
            { RoutingProtocolType.BBN, "BBN"},
            { RoutingProtocolType.OSPF, "OSPF"},
            { RoutingProtocolType.BGP, "BGP"},
        };

        /// <summary>
        /// Filled by CollectIPv4Routes, one entry per WMI row, in enumeration order.
        /// </summary>
        public List<NetIpRouteCache> IpV4NetIpRoutes { get; } = new List<NetIpRouteCache>();

        /// <summary>
        /// Filled by ParseRoutes, one entry per route block in the netsh output.
        /// </summary>
        public List<NetIpRouteCache> IpV6NetIpRoutes { get; } = new List<NetIpRouteCache>();

        /// <summary>
        /// Collects into the lists but does not enqueue them. Because the collectors swallow their
        /// non-cancellation errors, a failed collection still returns Ok here.
        /// </summary>
        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                CollectIPv4Routes(message);

                CollectIPv6Routes(message);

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

        /// <summary>
        /// Same collection as OnExecute, without the CmdResult wrapping. It returns this so a
        /// caller can follow it with AddToQueue on another command.
        /// </summary>
        public NetRoutes CollectOutsideScript( Message message)
        {
            CollectIPv4Routes(message);

            CollectIPv6Routes(message);

            return this;
        }

        /// <summary>
        /// Enqueues each collected route into the given command through its single-argument
        /// Enqueue, leaving the lists themselves unchanged.
        /// </summary>
        public void AddToQueue(DbWriteCmd dbWriteCmd)
        {
            AddToQueue(dbWriteCmd, IpV4NetIpRoutes);

            AddToQueue(dbWriteCmd, IpV6NetIpRoutes);
        }

        private void AddToQueue(DbWriteCmd dbWriteCmd, List<NetIpRouteCache> ipRoutes)
        {
            foreach (var item in ipRoutes)
            {
                dbWriteCmd.Enqueue(item);
            }
        }

        private void CollectIPv4Routes(Message message)
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_IP4RouteTable"))
                {
                    // Cancellation is checked once before enumeration starts, not per row.
                    message.CheckCancellation();

                    foreach (var item in searcher.Get())
                    {
                        // GetValueInt yields 0 when the property is missing or not convertible, so
                        // such rows get the enum value 0. An undefined code such as 99 gives
                        // RoutingProtocolStr "99" and RoutingProtocolFullStr "Internal".
                        var protocol = (RoutingProtocolType)GetValueInt(item, "Protocol");

                        var ipRoute4 = new NetIpRouteCache()
                        {
                            Destination = GetValueStr(item, "Destination"),
                            InterfaceIndex = GetValueInt(item, "InterfaceIndex"),
                            NetMask = GetValueStr(item, "Mask"),
                            NextHop = GetValueStr(item, "NextHop"),
                            Protocol = "IPv4",
                            RoutingProtocolStr = protocol.ToString(),
                            RoutingProtocolFullStr = GetRoutingProtocolType(protocol)
                        };

                        IpV4NetIpRoutes.Add(ipRoute4);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown so OnExecute can report Canceled. Any other error is
                // logged, and rows added before the failure stay in IpV4NetIpRoutes.
                throw;
            }
            catch (Exception ex)
            {   
                ex.LogDatabase(this);
            }
        }

        private void CollectIPv6Routes(Message message)
        {  
            try
            {
                string netsh = Path.Combine(Environment.SystemDirectory, "netsh.exe");

                // Command-line options for the collect process come from the current program's
                // command line.
                var collectArgs = Diag.CmdLineCommands.CmdLineSdExe.GetFromCmdLine(Properties.Current.CmdLine);

                using (var execute = new Execute(ProcessInput.CreateCollectProcess(netsh, "interface ipv6 show route verbose", collectArgs)))
                {
                    // If netsh cannot be run, no IPv6 routes are collected and nothing is logged
                    // here.
                    if (!execute.TryRun(message, out ProcessOutput processOutput))
                    {
                        return;
                    }

                    ParseRoutes(processOutput, message);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {

                ex.LogDatabase(this);
            }
        }

        /// <summary>
        /// A missing property or a null value makes the indexer or ToString throw. That case yields
        /// an empty string, so a route field is never null from this path.
        /// </summary>
        private string GetValueStr(ManagementBaseObject wmiObject, string indexName)
        {
            try
            {
                return wmiObject[indexName].ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Convert.ToInt32 turns null into 0. A value that is out of range or cannot be converted
        /// throws, which also yields 0.
        /// </summary>
        private int GetValueInt(ManagementBaseObject item, string index)
        {
            try
            {
                return System.Convert.ToInt32(item[index]);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Parses blocks of "Label:  value" lines into one route per block. A run of exactly two
        /// blank lines adds the current object and starts a new one. createNewIpRouteCache records
        /// whether any field was set since the last add, so the last block is still added after the
        /// loop when the output does not end in two blank lines.
        /// </summary>
        private void ParseRoutes(ProcessOutput processOutput, Message message)
        {
            string strToFind;
            int countEmptyLines = 0;
            var ipRoute = new NetIpRouteCache() { Protocol = "IPv6" };
            bool createNewIpRouteCache = false;

            try
            {
                using (StringReader sr = new StringReader(processOutput.StandardOutput.ToString()))
                {
                    while ((strToFind = sr.ReadLine()) != null)
                    {

                        if (strToFind.Trim().Equals(""))
                        {
                            countEmptyLines++;
                            // The count must equal 2, not be at least 2, so three or more blank
                            // lines in a row add only once. Any non-blank line resets the count.
                            if (countEmptyLines == 2)
                            {
                                //Add with all information
                                IpV6NetIpRoutes.Add(ipRoute);

                                //Create new object ipRouteCache
                                ipRoute = new NetIpRouteCache() { Protocol = "IPv6" };
                                createNewIpRouteCache = false;
                            }
                        }
                        else
                        {
                            countEmptyLines = 0;
                        }

                        // Blank lines also pass through ScanLabel. An empty line yields null, and
                        // whitespace-only lines produce an empty key that matches no label.
                        var arrLabel = ScanLabel(strToFind);
                        if (arrLabel != null)
                        {
                            var v = arrLabel.Value;
                            if (v.Key == "Destination Prefix:")
                            {
                                // For "2001:db8::/64", Destination becomes "2001:db8::" and
                                // NetMask becomes "/64". A value without '/' makes arrNetMask[1]
                                // throw; the throw propagates to CollectIPv6Routes, where it is
                                // logged, and routes added so far are kept.
                                var arrNetMask = v.Value.Split('/');
                                ipRoute.Destination = arrNetMask[0];
                                ipRoute.NetMask = "/" + arrNetMask[1];
                                createNewIpRouteCache = true;
                            }
                            else if (v.Key == "Interface Index:")
                            {
                                // An index that does not parse leaves the field unset and does not
                                // mark the route as started.
                                if (int.TryParse(v.Value, out int value))
                                {
                                    ipRoute.InterfaceIndex = value;
                                    createNewIpRouteCache = true;
                                }
                            }
                            else if (v.Key == "Gateway/Interface Name:")
                            {
                                // A value containing ':', such as "fe80::1", is taken as an IPv6
                                // next hop. A value without one, such as an interface name, is
                                // stored in RoutingProtocolFullStr instead.
                                if (v.Value.Contains(":"))
                                {
                                    ipRoute.NextHop = v.Value;
                                }
                                else
                                {
                                    ipRoute.RoutingProtocolFullStr = v.Value;
                                }
                                createNewIpRouteCache = true;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            // Adds the trailing route only if at least one label set a field after the last
            // two-blank-line add.
            if (createNewIpRouteCache)
            {
                IpV6NetIpRoutes.Add(ipRoute);
            }
        }

        /// <summary>
        /// Splits a line at the first spot where two consecutive characters are each ':' or a
        /// space. For "Interface Index:  12", the ':' counts 1 and the next space counts 2 at that
        /// space's index, giving key "Interface Index:" (colon kept) and value "12". Single spaces
        /// between label words reset the count, so they do not split. Returns null if no such pair
        /// exists.
        /// </summary>
        static KeyValuePair<string, string>? ScanLabel(string line)
        {
            int index = 0;
            int countSpace = 0;
            foreach (var ch in line)
            {
                if (ch == ':' || ch == ' ')
                {
                    countSpace++;
                }
                else
                {
                    countSpace = 0;
                }

                if (countSpace >= 2)
                {
                    return new KeyValuePair<string, string>(line.Substring(0, index).Trim(), line.Substring(index + 1).Trim());
                }
                index++;
            }

            return null;
        }

        /// <summary>
        /// Looks the code up in _mapRoutingProtocolType and falls back to "Internal" for any code
        /// not in the map.
        /// </summary>
        private string GetRoutingProtocolType(RoutingProtocolType routingProtocolType)
        {
            if (_mapRoutingProtocolType.TryGetValue(routingProtocolType, out string str))
            {
                return str;
            }

            return "Internal";
        }
    }
}
