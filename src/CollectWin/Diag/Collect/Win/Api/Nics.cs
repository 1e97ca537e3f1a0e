using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Text;
using Diag.Collect.Win.Api.Firewall;
using Diag.Collect.Win.Api.NetworkListManager;
using Diag.Database;
using Diag.Database.Models.Network;
using Diag.Lib;
using Diag.Reports.Msft.Os.Findings.InternetConnection;
using Diag.Script;

namespace Diag.Collect.Win.Api
{
    using Lib = Diag.Lib;
    /// <summary>
    /// Collect info about the nics and ips assigned to each nic.
    /// </summary>
    public class Nics : DbWriteCmd
    {
        //Get the report namespace
        public override string NameSpace => new Lib.ObjectName().Namespace;
        //Used to set the initial message title
        protected override string InitialTitle => "Collecting Nic Information";

        //Main override for the script.
        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            //Stores extended NIC info like category (Public/Private) that is only available from network map
            Dictionary<string, NetFwProfileType2> profileMap = GetNicProfiles();
            //Findings the user machines Nic Cards and install Ips.  Use this way because GetAllNetworkInterfaces takes less time than it does to get the GlobalProperties.
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            //Collect all network routes in DataAccess.  At the end of this collection process a call is made to add these routes to the queue.
            NetRoutes netRoutes = new NetRoutes().CollectOutsideScript(message);
            //See if any IP Addresses, type v4 or v6 are used for this machine
            bool ip4Exists = false;
            // Both flags stay false unless CreateNetNic reads IPv4 or IPv6 properties from at
            // least one adapter, and they are passed to the machine-wide record after the loop.
            bool ip6Exists = false;
            // Now go over each nic and create a map --> nic, primary v4 ip, all v4 ips, primary v6, all v6 ips.
            // The map contains native realm objects so we don't create them, realm does in the correct thread
            try
            {
                // A failure on any adapter ends the loop for all of them, and the routes are not
                // queued; the global record is still queued below.
                foreach (NetworkInterface nic in nics)
                {
                    //Check for user cancellation
                    message.CheckCancellation();
                    //Get the network category enum if it exists (private/public/domain)
                    if (!profileMap.TryGetValue(nic.Id, out NetFwProfileType2 category))
                    {
                        // Adapters with no network list connection get the value 0, which matches
                        // none of the Domain, Private or Public profiles.
                        category = 0;
                    }
                    //Collect nic info and create nic map
                    NetNicCache netNic = CreateNetNic(nic, category, ref ip4Exists, ref ip6Exists);
                    // The IP records are queued before the nic record so that each one can be
                    // linked back to this nic when it is written.
                    NicMap map = new NicMap(netNic);
                    //Build the Nic primary IPs and all IPs assigned to this nic
                    new NicIps(map).AddToNicMap(nic);
                    //Add the IPs to the database and change for them to link back to the nic
                    foreach (NetNicIpAddressCache ipAddress in map.NicIpAddresses)
                    {
                        Enqueue(ipAddress);
                    }
                    foreach (NetNicIpCache ip4 in map.NicIps)
                    {
                        Enqueue(ip4);
                    }
                    //Database insert Nic information
                    Enqueue(netNic, message);
                }
                //Create the info for each network route.
                netRoutes.AddToQueue(this);
            }
            catch (OperationCanceledException)
            {
                // On cancellation the method returns here, so the machine-wide global record is
                // never queued.
                return CmdResult.Canceled();
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
                // Other exceptions are only logged and reported, and collection then carries on to
                // the global record.
                e.SendTelemetry(new Lib.ObjectName().FullName, string.Empty);
            }
            //Create the global info for the machine.
            Enqueue(new NetNicGlobal().Create(IPGlobalProperties.GetIPGlobalProperties(), ip4Exists, ip6Exists), message);
            //The script exits immediately.  The Execute call continues to process DataAccess in the background before writing to the database.
            return CmdResult.Ok();
        }

        /// <summary>
        /// Obtain extended Nic information that is only available from the network map, an example would be its network category
        /// </summary>
        /// <returns>A Map of the network category for each nic using the nic id or empty dictionary on any exception</returns>
        private Dictionary<string, NetFwProfileType2> GetNicProfiles()
        {
            Dictionary<string, NetFwProfileType2> profileMap = new Dictionary<string, NetFwProfileType2>();
            try
            {
                // Any failure while reading the network list leaves the map partly or fully empty,
                // and the caller treats missing adapters as profile 0.
                NetworkListManager.INetworkListManager networkListManager = NetworkListManager.NetworkListManager.GetInstance();
                foreach (INetworkConnection connection in networkListManager.GetNetworkConnections())
                {
                    // The key is written in braces and upper case so it matches
                    // NetworkInterface.Id, for example "{0A1B...}", when the lookup runs in
                    // OnExecute.
                    string adapterId = "{" + connection.AdapterId.ToString().ToUpperInvariant() + "}";
                    NetFwProfileType2 type = 0;
                    // On a duplicate adapter the earlier flags are kept in type, so adding them
                    // again with a bitwise OR merges them, for example Private | Public.
                    if (profileMap.TryGetValue(adapterId, out type))
                    {
                        //Some nics get assigned more than one connection, the profiles of all of them are combined
                        profileMap.Remove(adapterId);
                    }
                    INetwork network = connection.GetNetwork();
                    // This is only reached after any earlier entry for the same adapter has been
                    // removed, so Add never throws on a duplicate key.
                    profileMap.Add(adapterId, type | ProfileFromCategory(network.Category));
                }
            }
            catch
            {
                // ignored
            }
            return profileMap;
        }

        /// <summary>
        /// A method to convert the Network Category to a Firewall Profile
        /// </summary>
        /// <param name="category">The Network Category</param>
        /// <returns>The Firewall Profile</returns>
        private NetFwProfileType2 ProfileFromCategory(NlmNetworkCategory category)
        {
            switch (category)
            {
                case NlmNetworkCategory.DomainAuthenticated:
                    return NetFwProfileType2.Domain;
                case NlmNetworkCategory.Private:
                    return NetFwProfileType2.Private;
                case NlmNetworkCategory.Public:
                    return NetFwProfileType2.Public;
                default:
                    // Unknown categories give 0, which leaves the combined flags unchanged when
                    // they are ORed in.
                    return 0;
            }
        }

        /// <summary>
        /// Gather information about each nic
        /// </summary>
        /// <param name="nic">The nic we are getting info for</param>
        /// <param name="profile">The extended profile information (Category - Private/Public/Domain) that is collected elsewhere.</param>
        /// <param name="isAnyIp4">Reference parameter is any ip4 protocol detected</param>
        /// <param name="isAnyIp6">Reference parameter is any ip6 protocol detected</param>
        /// <returns>The nic information</returns>
        private NetNicCache CreateNetNic(NetworkInterface nic, NetFwProfileType2 profile, ref bool isAnyIp4, ref bool isAnyIp6)
        {
            NetNicCache netNic = new NetNicCache()
            {
                Id = nic.Id,
                Name = nic.Name,
                Description = nic.Description,
                Type = nic.NetworkInterfaceType.ToString(),
                TypeI = (int) nic.NetworkInterfaceType,
                StatusStr = nic.OperationalStatus.ToString(),
                Speed = NicSpeed(nic.Speed),
                SpeedI = nic.Speed,
                FwProfileType2 = (int) profile                   
            };
            //Get the MAC address
            if (nic.OperationalStatus == OperationalStatus.Up)
            {
                // The MAC address is only read when the adapter is up, so Mac keeps its default
                // value for adapters that are down.
                netNic.Mac = MACString(nic.GetPhysicalAddress().ToString());
            }
            //Now get the Global IP data from this nic
            IPInterfaceProperties props = nic.GetIPProperties();
            if (props == null)
            {
                // Without IP properties the nic is returned with only its basic fields set, and
                // neither IP flag is changed.
                return netNic;
            }
            //DNS
            netNic.DnsSuffix = props.DnsSuffix;
            netNic.IsDnsEnabled = props.IsDnsEnabled;
            netNic.IsDynamicDnsEnabled = props.IsDynamicDnsEnabled;
            //IP4 Props
            if (nic.Supports(NetworkInterfaceComponent.IPv4))
            {
                try
                {
                    IPv4InterfaceProperties ip4DnsProps = props.GetIPv4Properties();
                    if (ip4DnsProps != null)
                    {
                        // The flag is set only once the IPv4 properties have actually been read,
                        // not merely because IPv4 is reported as supported.
                        isAnyIp4 = true;
                        netNic.IndexIp4 = ip4DnsProps.Index;
                        netNic.IsIp4DhcpEnabled = ip4DnsProps.IsDhcpEnabled;
                        netNic.MtuIp4 = ip4DnsProps.Mtu;
                    }
                }
                catch
                {
                    //On Windows XP SP3 - If you are using a modem, this exception is thrown.  It doesn't exist for Vista+
                }
            }
            //IP6 Props
            if (nic.Supports(NetworkInterfaceComponent.IPv6))
            {
                try
                {
                    IPv6InterfaceProperties ip6DnsProps = props.GetIPv6Properties();
                    if (ip6DnsProps != null)
                    {
                        // As with IPv4, support alone does not set the flag; the properties must
                        // be read without an exception.
                        isAnyIp6 = true;
                        netNic.IndexIp6 = ip6DnsProps.Index;
                        netNic.MtuIp6 = ip6DnsProps.Mtu;
                    }
                }
                catch
                {
                    //On Windows XP SP3 - If you are using a modem, this exception is thrown.  It doesn't exist for Vista+
                }
            }
            return netNic;
        }

        /// <summary>
        /// Transform the integer based nic speed to a string
        /// </summary>
        /// <param name="speed">The integer based nic speed</param>
        /// <returns>The string version of the nic speed</returns>
        private string NicSpeed(long speed)
        {
            // Speeds other than exactly 10, 100 or 1000 Mbit/s give an empty string, for example
            // 2500000000 or 0; the raw value is kept in SpeedI.
            string sp = "";
            switch (speed)
            {
                case 10000000:
                    sp = "10MB";
                    break;
                case 100000000:
                    sp = "100MB";
                    break;
                case 1000000000:
                    sp = "1GB";
                    break;
            }
            return sp;
        }

        /// <summary>
        /// The Mac Address format is made up of 2 digit hex values separated by '-'
        /// </summary>
        /// <param name="macAddress">The uninterrupted mac address</param>
        /// <returns>The Mac address with '-' separators.</returns>
        private string MACString(string macAddress)
        {
            StringBuilder sb = new StringBuilder();
            char[] mac = macAddress.ToCharArray();
            for (int i = 0; i < mac.Length;)
            {
                sb.Append(mac[i++]);
                // A dash goes after every second character but not after the last one, for example
                // "001A2B3C4D5E" becomes "00-1A-2B-3C-4D-5E". An odd-length input leaves a single
                // character as the last group.
                if (i%2 == 0 && i < mac.Length)
                {
                    sb.Append("-");
                }
            }
            return sb.ToString();
        }
    }
}
