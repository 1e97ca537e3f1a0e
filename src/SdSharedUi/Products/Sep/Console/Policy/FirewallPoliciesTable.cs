/*
 * Flattens firewall policy XML into rows of a DataTable, one row per firewall rule.
 * CreateDataTable builds the fifteen columns, and AddToDataTable deserializes one policy and sends
 * its Mac and Windows rule arrays to AddRules, enforced before baseline. AddRules turns each
 * rule's nested trigger conditions into readable multi-line text and writes "Any" where a
 * condition is absent or cannot be read. The instance fields PriorityCounter, HostField and
 * ServiceField are shared between AddRules and the GetHostContainers and GetProtocolContainers
 * helpers, which append to them. Concurrent calls on one instance would therefore mix their text
 * and numbering.
 */
using System;
using System.Data;
using Diag.Database;
using Diag.Ui.Products.Sep.Console.Xml;
using Diag.Ui.Products.Sep.Console.Xml.SchemaXsd;

namespace Diag.Ui.Products.Sep.Console.Policy
{
    internal class FirewallPoliciesTable : ICreatePolicyTable
    {
        /// <summary>
        /// Running priority given to enabled rules. It is reset to 1 for each OS and runs through
        /// the enforced rules and then the baseline rules: with two enabled Mac enforced rules
        /// numbered 1 and 2, the first enabled Mac baseline rule gets 3.
        /// </summary>
        private int PriorityCounter = 1;
        /// <summary>
        /// Collects the host lines of the rule currently being processed; AddRules clears it before
        /// the four GetHostContainers calls append to it.
        /// </summary>
        private string HostField = String.Empty;
        /// <summary>
        /// Collects the service lines of the current rule; AddRules clears it before
        /// GetProtocolContainers appends to it.
        /// </summary>
        private string ServiceField = String.Empty;

        /// <summary>
        /// Returns an empty table whose column names must match the keys AddRules writes; each
        /// column carries a DbColumn with the same name.
        /// </summary>
        public DataTable CreateDataTable(string name)
        {
            return new DataTable(name)
            {
                Columns =
                {
                    new DataColumn("PolicyName", typeof(string)).SetDbColumn(new DbColumn("PolicyName")),
                    new DataColumn("RuleOS", typeof(string)).SetDbColumn(new DbColumn("RuleOS")),
                    new DataColumn("RuleType", typeof(string)).SetDbColumn(new DbColumn("RuleType")),
                    new DataColumn("RuleName", typeof(string)).SetDbColumn(new DbColumn("RuleName")),
                    new DataColumn("Action", typeof(string)).SetDbColumn(new DbColumn("Action")),
                    new DataColumn("Enable", typeof(string)).SetDbColumn(new DbColumn("Enable")),
                    new DataColumn("Priority", typeof(int)).SetDbColumn(new DbColumn("Priority")),
                    new DataColumn("Application", typeof(string)).SetDbColumn(new DbColumn("Application")),
                    new DataColumn("Host", typeof(string)).SetDbColumn(new DbColumn("Host")),
                    new DataColumn("Service", typeof(string)).SetDbColumn(new DbColumn("Service")),
                    new DataColumn("Adapter", typeof(string)).SetDbColumn(new DbColumn("Adapter")),
                    new DataColumn("Severity", typeof(string)).SetDbColumn(new DbColumn("Severity")),
                    new DataColumn("Log", typeof(string)).SetDbColumn(new DbColumn("Log")),
                    new DataColumn("Time", typeof(string)).SetDbColumn(new DbColumn("Time")),
                    new DataColumn("ScreenSaver", typeof(string)).SetDbColumn(new DbColumn("ScreenSaver"))
                }
            };
        }

        /// <summary>
        /// Appends the rows of one policy to dataTable. A null parse result adds nothing, and any
        /// exception is logged and swallowed, so rows already added for that policy stay in the
        /// table.
        /// </summary>
        public void AddToDataTable(string policyXml, DataTable dataTable)
        {
            try
            {
                var currentObject = SepXml.GetFrom<FwFirewallPolicy>(policyXml);
                if (currentObject == null) return;

                // Mac and Windows each number their enabled rules from 1.
                PriorityCounter = 1;
                // The null-conditional chain yields a null array when a section is missing, and
                // AddRules ignores a null array.
                AddRules(dataTable, currentObject.Name, "Mac", "Enforced", currentObject.MacFwFirewallPolicy?.FirewallRuleSystem?.EnforcedFirewallRuleArray?.FirewallRule);
                AddRules(dataTable, currentObject.Name, "Mac", "Baseline", currentObject.MacFwFirewallPolicy?.FirewallRuleSystem?.BaselineFirewallRuleArray?.FirewallRule);

                PriorityCounter = 1;
                AddRules(dataTable, currentObject.Name, "Windows", "Enforced", currentObject.FirewallRuleSystem?.EnforcedFirewallRuleArray?.FirewallRule);
                AddRules(dataTable, currentObject.Name, "Windows", "Baseline", currentObject.FirewallRuleSystem?.BaselineFirewallRuleArray?.FirewallRule);
            }
            catch (Exception exception)
            {
                LogFile.Current.Write(exception);
            }
        }

        /// <summary>
        /// Writes one row per rule, taking policyName, ruleOS and ruleType as given, and adds each
        /// row only once all its cells are filled.
        /// </summary>
        private void AddRules(DataTable dataTable, string policyName, string ruleOS, string ruleType, FirewallRule[] theRules)
        {
            if (theRules == null) return;

            // i holds the array length, read once before the loop, and index walks the rules in
            // order.
            for (int i = theRules.GetLength(0), index = 0; index < i; ++index)
            {
                var newRow = dataTable.NewRow();
                newRow["PolicyName"] = policyName;
                newRow["RuleOS"] = ruleOS;
                newRow["RuleType"] = ruleType;
                newRow["RuleName"] = theRules[index].Name;
                newRow["Action"] = theRules[index].Action?.PacketProcess?.PacketProcess1.ToString();
                newRow["Enable"] = theRules[index].Enable ? "ENABLED" : "DISABLED";
                // Only enabled rules use up a priority number and disabled ones get "0". Enabled,
                // disabled, enabled gives 1, 0, 2.
                if (theRules[index].Enable)
                {
                    newRow["Priority"] = PriorityCounter++.ToString();
                }
                else
                    newRow["Priority"] = "0";

                try
                {
                    // With no application container the cell reads "Any"; otherwise each
                    // executable becomes one line.
                    if (theRules[index].TriggerCondition?.FwApplicationTrigger?.SoApplicationContainer == null)
                    {
                        newRow["Application"] = "Any";
                    }
                    else
                    {
                        // If Executable is null, reading Length throws, and the catch below
                        // replaces the cell with "Any".
                        var applications = theRules[index].TriggerCondition?.FwApplicationTrigger?.SoApplicationContainer?.Executable;
                        for (var appIndex = 0; appIndex < applications.Length; appIndex++)
                        {
                            var application = applications[appIndex];
                            // A new row's cell starts as DBNull, whose text is empty, so the first
                            // executable line begins the string and later ones are appended after
                            // it.
                            newRow["Application"] = newRow["Application"]
                                + "FileName: " + application.FileName
                                + ", Version: " + application.Version
                                + ", FileSize: " + application.FileSize
                                + ", Description: " + application.FileDescription
                                + ", MD5: " + application.FileMd5Checksum
                                + ", Date: " + application.FileLastModifiedDate
                                + ", SHA256: " + application.FileSHA256Checksum + "\r\n";
                        }
                    }
                }
                catch
                {
                    newRow["Application"] = "Any";
                }

                // Each direction is tried on its own, so a failure in one still lets the others
                // add their lines. The lines appear in the order Local, Remote, Source,
                // Destination.
                var hostFound = false;
                HostField = string.Empty;
                try { if (GetHostContainers("Local", theRules[index].TriggerCondition?.FwHostTrigger?.LocalHostTrigger?.FwHostContainer)) hostFound = true; } catch { }
                try { if (GetHostContainers("Remote", theRules[index].TriggerCondition?.FwHostTrigger?.RemoteHostTrigger?.FwHostContainer)) hostFound = true; } catch { }
                try { if (GetHostContainers("Source", theRules[index].TriggerCondition?.FwHostTrigger?.SourceHostTrigger?.FwHostContainer)) hostFound = true; } catch { }
                try { if (GetHostContainers("Destination", theRules[index].TriggerCondition?.FwHostTrigger?.DestinationHostTrigger?.FwHostContainer)) hostFound = true; } catch { }

                // hostFound is true when any direction has a non-null container array, so a
                // present but empty array gives an empty Host cell rather than "Any".
                if (!hostFound)
                {
                    newRow["Host"] = "Any";
                }
                else
                    newRow["Host"] = HostField;

                // Unlike Host, Service falls back to "Any" unless at least one protocol entry
                // actually produced text.
                bool serviceFound = false;
                ServiceField = String.Empty;

                try
                {
                    serviceFound = GetProtocolContainers(theRules[index].TriggerCondition?.FwServiceTrigger?.FwProtocolContainer);
                }
                catch {}

                if (!serviceFound)
                {
                    newRow["Service"] = "Any";
                }
                else
                    newRow["Service"] = ServiceField;
                // Each referenced network interface name becomes one line; a missing reference
                // array, or any failure while reading it, gives "Any".
                try
                {
                    string _adapter = String.Empty;
                    if (theRules[index].TriggerCondition?.FwNetworkInterfaceTrigger?.ObjReference != null)
                    {
                        for (int j = 0; j < theRules[index].TriggerCondition.FwNetworkInterfaceTrigger.ObjReference.Length; j++)
                        {
                            _adapter += theRules[index].TriggerCondition.FwNetworkInterfaceTrigger.ObjReference[j].Name + "\r\n";
                        }
                        newRow["Adapter"] = _adapter;
                    }
                    else
                    {
                        newRow["Adapter"] = "Any";
                    }
                }
                catch
                {
                    newRow["Adapter"] = "Any";
                }
                newRow["Severity"] = theRules[index].Severity.ToString();
                // The log flags are joined in a fixed order: LogEvent and Alert together give
                // "Write to Traffic Log  Send Email Alert", and no flags give "None".
                var _log = String.Empty;
                bool noLog = true;
                // Action and LogProcess are read without null checks and outside any try here, so
                // a rule lacking them throws to AddToDataTable, which logs the exception and adds
                // no more rows for that policy.
                if (theRules[index].Action.LogProcess.LogEvent)
                {
                    _log += "Write to Traffic Log  ";
                    noLog = false;
                }
                if (theRules[index].Action.LogProcess.LogRawTraffic)
                {
                    _log += "Write to Packet Log  ";
                    noLog = false;
                }
                if (theRules[index].Action.LogProcess.Alert)
                {
                    _log += "Send Email Alert";
                    noLog = false;
                }
                if (noLog) _log = "None";
                newRow["Log"] = _log;

                // Each time entry becomes one line prefixed with "Include " or "Except ". A
                // missing container or a failure while reading gives "Any".
                var _time = String.Empty;
                try
                {
                    if (theRules[index].TriggerCondition?.FwTimeTrigger?.SoTimeContainer?.SoTime != null)
                    {
                        SoTime[] times = theRules[index].TriggerCondition.FwTimeTrigger.SoTimeContainer.SoTime;
                        for (int z = 0; z < times.Length; z++)
                        {
                            if (times[z].Include)
                            {
                                _time += "Include ";
                            }
                            else
                            {
                                _time += "Except ";
                            }
                            _time += "StartDate: " + times[z].StartDate + " StartDayOfWeek: " + times[z].StartDayOfWeek + " StartTime: " + times[z].StartTime + " TimeLast: " + times[z].TimeLast + "\r\n";
                        }
                    }
                    else
                    {
                        _time = "Any";
                    }
                }
                catch
                {
                    _time = "Any";
                }
                newRow["Time"] = _time;

                try
                {
                    // When the screen-saver trigger is absent, the lifted comparison null == false
                    // is false, so the else branch runs. Any exception in this block leaves the
                    // cell unset.
                    if (theRules[index].TriggerCondition?.FwScreenSaverTrigger?.ScreenSaverOnSpecified == false)
                    {
                        newRow["ScreenSaver"] = "Any";
                    }
                    else
                        newRow["ScreenSaver"] = theRules[index].TriggerCondition?.FwScreenSaverTrigger?.ScreenSaverOn.ToString();
                }
                catch
                {
                }
                dataTable.Rows.Add(newRow);
            }
        }

        /// <summary>
        /// Appends one line per host value, prefixed with context, to HostField. Each kind of value
        /// has its own try, so a failure skips only that kind. The method returns true for any
        /// non-null array, even one that adds no text.
        /// </summary>
        private bool GetHostContainers(string context, FwHostContainer[] hostContainers)
        {
            if (hostContainers == null) return false;
            foreach (var container in hostContainers)
            {
                try
                {
                    if (container.DnsDomain != null)
                        foreach (var domain in container.DnsDomain)
                        {
                            HostField += context + " DnsDomain: " + domain.Value + "\r\n";
                        }
                }
                catch { }
                try
                {
                    if (container.DnsHost != null)
                        foreach (var dnsHost in container.DnsHost)
                        {
                            HostField += context + " DnsHost: " + dnsHost.Value + "\r\n";
                        }
                }
                catch { }
                try
                {
                    if (container.IpAddress != null)
                        foreach (var ipAddress in container.IpAddress)
                        {
                            HostField += context + " IpAddress: " + ipAddress.Value + "\r\n";
                        }
                }
                catch { }

                try
                {
                    if (container.IpRange != null)
                        foreach (var ipRange in container.IpRange)
                        {
                            HostField += context + " IpRange " + ipRange.Start + " to " + ipRange.End + "\r\n";
                        }
                }
                catch { }

                try
                {
                    if (container.Ipv6Address != null)
                        foreach (var ipv6Address in container.Ipv6Address)
                        {
                            HostField += context + " Ipv6Address: " + ipv6Address.Value + "\r\n";
                        }
                }
                catch { }
                try
                {
                    if (container.Ipv6Range != null)
                        foreach (var ipv6Range in container.Ipv6Range)
                        {
                            HostField += context + " Ipv6Range " + ipv6Range.Start + " to " + ipv6Range.End + "\r\n";
                        }
                }
                catch { }
                try
                {
                    // A local subnet entry has no value to list, so only its presence is written.
                    if (container.LocalSubnet != null)
                    {
                        HostField += context + " LocalSubnet\r\n";
                    }
                }
                catch { }
                try
                {
                    if (container.MacAddress != null)
                        foreach (var macAddress in container.MacAddress)
                        {
                            HostField += context + " MacAddress: " + macAddress.Value + "\r\n";
                        }
                }
                catch { }
            }
            // Reached for every non-null array, whatever was appended.
            return true;
        }

        /// <summary>
        /// Appends one line per protocol entry to ServiceField and returns true only if at least
        /// one entry was written. A failure inside one protocol kind skips the rest of that kind
        /// only.
        /// </summary>
        private bool GetProtocolContainers(FwProtocolContainer[] protocolContainers)
        {
            if (protocolContainers == null) return false;
            bool returnMe = false;
            foreach (var container in protocolContainers)
            {
                try
                {
                    if (container.RawEthernet != null)
                        foreach (var ethernet in container.RawEthernet)
                        {
                            ServiceField += "Ethernet: ";
                            ServiceField += "Protocol Number: " + ethernet.ProtocolNumber;
                            ServiceField += GetIncoming(ethernet.Incoming.ToString());
                            ServiceField += "\r\n";
                            returnMe = true;
                        }
                }
                catch { }
                try
                {
                    if (container.RawIcmp != null)
                        foreach (var icmp in container.RawIcmp)
                        {
                            ServiceField += "ICMP: ";
                            ServiceField += "Type: " + icmp.IcmpType + " Code: " + icmp.IcmpCode;
                            ServiceField += GetIncoming(icmp.Incoming.ToString());
                            ServiceField += "\r\n";
                            returnMe = true;
                        }
                }
                catch { }
                try
                {
                    if (container.RawIcmpv6 != null)
                        foreach (var icmpv6 in container.RawIcmpv6)
                        {
                            ServiceField += "ICMPv6: ";
                            ServiceField += "Type: " + icmpv6.Icmpv6Type + " Code: " + icmpv6.Icmpv6Code;
                            ServiceField += GetIncoming(icmpv6.Incoming.ToString());
                            ServiceField += "\r\n";
                            returnMe = true;
                        }
                }
                catch { }
                try
                {
                    if (container.RawIp != null)
                        foreach (var rawIp in container.RawIp)
                        {
                            ServiceField += "Ip: ";
                            ServiceField += "Protocol: " + rawIp.ProtocolNumber + " Fragmented Only: " + rawIp.FollowingFragment;
                            ServiceField += GetIncoming(rawIp.Incoming.ToString());
                            ServiceField += "\r\n";
                            returnMe = true;
                        }
                }
                catch { }
                try
                {
                    if (container.RawTcp != null)
                        foreach (var tcp in container.RawTcp)
                        {
                            // The local/remote pair is written unless both ports are null or
                            // empty. LocalPort "80" with an empty RemotePort gives "Tcp: Local
                            // Port: 80 Remote Port: ".
                            if (!(tcp.LocalPort.IsNullOrEmpty() && tcp.RemotePort.IsNullOrEmpty()))
                            {
                                ServiceField += "Tcp: Local Port: " + tcp.LocalPort + " Remote Port: " + tcp.RemotePort;
                            }

                            // The source/destination pair follows on the same line with no
                            // separator when both pairs are present.
                            if (!(tcp.SourcePort.IsNullOrEmpty() && tcp.DestinationPort.IsNullOrEmpty()))
                            {
                                ServiceField += "Tcp: Source Port: " + tcp.SourcePort + " Destination Port: " + tcp.DestinationPort;
                            }

                            // Only the texts "True" and "False" add an incoming-call note; any
                            // other text adds nothing.
                            switch (tcp.IncomingCall.ToString())
                            {
                                case "False":
                                    ServiceField += " Incoming Call: False";
                                    break;
                                case "True":
                                    ServiceField += " Incoming Call: True";
                                    break;
                                default:
                                    break;
                            }
                            ServiceField += "\r\n";
                            returnMe = true;
                        }
                }
                catch { }
                try
                {
                    if (container.RawUdp != null)
                        foreach (var udp in container.RawUdp)
                        {
                            // The UDP ports follow the same rules as TCP, but direction is read
                            // from Incoming through GetIncoming.
                            if (!(udp.LocalPort.IsNullOrEmpty() && udp.RemotePort.IsNullOrEmpty()))
                            {
                                ServiceField += "Udp: Local Port: " + udp.LocalPort + " Remote Port: " + udp.RemotePort;
                            }

                            if (!(udp.SourcePort.IsNullOrEmpty() && udp.DestinationPort.IsNullOrEmpty()))
                            {
                                ServiceField += "Udp: Source Port: " + udp.SourcePort + " Destination Port: " + udp.DestinationPort;
                            }

                            ServiceField += GetIncoming(udp.Incoming.ToString());

                            ServiceField += "\r\n";
                            returnMe = true;
                        }
                }
                catch { }
            }
            return returnMe;
        }

        /// <summary>
        /// Turns the text of an incoming flag into a suffix: "True" and "False" give a labelled
        /// suffix, and any other text, including an empty one, gives an empty string.
        /// </summary>
        private string GetIncoming(string incoming)
        {
            switch (incoming)
            {
                case "False":
                    return " Incoming: False";
                case "True":
                    return " Incoming: True";
            }
            return string.Empty;
        }
    }
}
