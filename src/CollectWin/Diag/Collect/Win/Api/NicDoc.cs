/*
 * Builds a network adapter report from data already stored in the database and archives it as a
 * viewable document. Create loads a document template, opens a realm, and writes two parts: a
 * table of machine-wide IP settings, then a title and table for each stored NetNic. Each NIC table
 * gathers rows from several record types that are linked to the NIC by its Id: addresses, servers,
 * DHCP leases, the firewall profile and driver files. The realm is disposed before the document is
 * serialized; the archived file is then registered as a view.
 */
using Diag.Database.Models.Network;
using Diag.Document;
using Diag.Lib;
using Diag.Script;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Diag.Collect.Win.Api
{
    public class NicDoc : DbWriteCmd
   {
        /// <summary>
        /// Taken from the ObjectName of this call site, not from a stored value.
        /// </summary>
        public override string NameSpace 
        { 
            get
            {
                return new ObjectName().Namespace;
            }
        }
        protected override string InitialTitle => "Creating Nic Document";

        /// <summary>
        /// Execution only delegates to Create, so every failure inside it comes back as a CmdResult
        /// rather than an exception.
        /// </summary>
        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            return Create(userData, message);
        }

        private CmdResult Create(UserData userData, Message message)
        {
            try
            {
                // The same relative path is given to SerializeAndArchive and to the view's
                // ArchivePath, so the view finds the file just written.
                string resultFile = @"Documents/DalreLin/Nic.xaml";
                SdDoc sdDoc = Resource.Load<SdDoc>("CollectWin", @"Diag.Collect.Win.Documents.NicSummary.xaml");                
                // Both writers read from this one realm, and every row value is copied into the
                // document before the using block disposes it.
                using (var readOnlyRealm = userData.DbConfig.GetRealm())
                {
                    WriteGlobal(sdDoc, readOnlyRealm);
                    WriteNics(sdDoc, readOnlyRealm);
                }                
                sdDoc.SerializeAndArchive(userData, resultFile, Display.All);
                Views.Add(new ViewFlowDocument() { ArchivePath = resultFile, Path = @"Network\Nic" });
                return CmdResult.Ok();
            }
            catch (Exception exc)
            {
                // Any failure while loading, reading or archiving is logged to the database and
                // returned as an error result, and no view is added.
                exc.LogDatabase(this, new ObjectName());
                return CmdResult.ErrorExceptionReported(exc.Message);
            }
        }

        /// <summary>
        /// Adds the "IP Configuration" title and a two-column table that reads only the first
        /// NetNicGlobal record. If no such record exists, every value cell is null but all six
        /// labelled rows are still added.
        /// </summary>
        private void WriteGlobal(SdDoc sdDoc, Realms.Realm readOnlyRealm)
        {
            AddTitle(sdDoc, "IP Configuration");
            var dataSource = CreateDataSource();
            Diag.Database.Models.Network.NetNicGlobal netNicGlobal = readOnlyRealm
                .All<Diag.Database.Models.Network.NetNicGlobal>()
                .FirstOrDefault();
            dataSource.Rows.Add(new Document.Row() { "Host Name", netNicGlobal?.HostName });
            // The primary DNS suffix is the machine's domain name; the suffix search list row below
            // shows the same stored DomainName.
            dataSource.Rows.Add(new Document.Row() { "Primary Dns Suffix", netNicGlobal?.DomainName });
            dataSource.Rows.Add(new Document.Row() { "Node Type", netNicGlobal?.NodeType });
            dataSource.Rows.Add(new Document.Row() { "WINS Proxy Enabled", netNicGlobal?.IsWinsProxyEnabled });
            dataSource.Rows.Add(new Document.Row() { "DNS Suffix Search List", netNicGlobal?.DomainName });
            dataSource.Rows.Add(new Document.Row() { "Is Network Available", netNicGlobal?.IsNetworkAvailable });
            // The table is built from the data source's serialized form, so all rows must be added
            // before this call.
            Table table = new Table(dataSource.BeforeSerialize(null));
            sdDoc.Items.Add(table);
        }

        private void WriteNics(SdDoc sdDoc, Realms.Realm readOnlyRealm)
        {
            // Each stored NetNic gets its own title paragraph followed by its table, in the order
            // the realm returns them.
            foreach (var netNic in readOnlyRealm.All<NetNic>())
            {
                WriteNic(readOnlyRealm, netNic, sdDoc);
            }
        }

        private void WriteNic(Realms.Realm readOnlyRealm, NetNic netNic, SdDoc sdDoc)
        {
            AddTitle(sdDoc, $"{netNic.Type} {netNic.Name}");
            NicData(readOnlyRealm, netNic, sdDoc);
        }

        private void NicData(Realms.Realm readOnlyRealm, NetNic netNic, SdDoc sdDoc)
        {
            // A null NIC adds no table, but WriteNic has already read Type and Name for the title
            // before this check.
            if (netNic is null)
            {
                return;
            }
            var dataSource = CreateDataSource();
            dataSource.Rows.Add(new Document.Row() { "Connection-specific DNS Suffix", netNic.DnsSuffix });
            dataSource.Rows.Add(new Document.Row() { "Description", netNic.Description });
            dataSource.Rows.Add(new Document.Row() { "Physical Address", netNic.Mac });
            dataSource.Rows.Add(new Document.Row() { "Operational status", netNic.Status });
            // A row with empty cells serves as a visual spacer between the identity block and the
            // address block.
            dataSource.Rows.Add(new Document.Row() { string.Empty, string.Empty });
            AddIP4(readOnlyRealm, dataSource, netNic);
            AddNicServer(readOnlyRealm, dataSource, Database.Models.Network.IpType.Gateway, netNic.Id, "Gateway");
            AddNicServer(readOnlyRealm, dataSource, Database.Models.Network.IpType.DHCP, netNic.Id, "DHCP Server");
            AddNicServer(readOnlyRealm, dataSource, Database.Models.Network.IpType.Wins, netNic.Id, "WINS Server");
            AddNicServer(readOnlyRealm, dataSource, Database.Models.Network.IpType.DNS, netNic.Id, "DNS Server");
            // When the NIC has a suffix, it appears twice: once in the first row and again here
            // after the server lists.
            if (!netNic.DnsSuffix.IsNullOrEmpty())
            {
                dataSource.Rows.Add(new Document.Row() { "DNS Connection suffix", netNic.DnsSuffix });
            }

            // The stored integer is cast back to the firewall flag enum so AddProfileInfo can test
            // its bits.
            AddProfileInfo(dataSource, (Firewall.NetFwProfileType2)netNic.FwProfileType2);
            AddLease(readOnlyRealm, dataSource, netNic.Id);
            AddFileDriverInfo(dataSource, netNic.FileDriver);
            
            Table table = new Table(dataSource.BeforeSerialize(null));
            sdDoc.Items.Add(table);
        }

        /// <summary>
        /// Lists IPv4 unicast addresses whose record Id begins with the NIC Id. NicIps builds such
        /// Ids as "&lt;nicId&gt;.&lt;n&gt;", so the address records of NIC "A" have Ids "A.0",
        /// "A.1" and so on. Each address adds a spacer, an "IP Address" row and a "Subnet Mask"
        /// row.
        /// </summary>
        private void AddIP4(Realms.Realm readOnlyRealm, DataSourceXaml dataSource, NetNic netNic)
        {
            bool isAdded = false;
            foreach (var ip in readOnlyRealm
                .All<NetNicIp>()
                .Where(p => p.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork
                && p.IpType == Database.Models.Network.IpType.NicIP
                && p.Id.StartsWith(netNic.Id)))
            {
                isAdded = true;
                dataSource.Rows.Add(new Document.Row() { string.Empty, string.Empty });
                dataSource.Rows.Add(new Document.Row() { "IP Address", ip.Address });
                // The mask comes from a NetNicIpAddress found by this IP's Id; if none is found,
                // the mask cell is null.
                var ip4 = readOnlyRealm.Find<NetNicIpAddress>(ip.Id);
                dataSource.Rows.Add(new Document.Row() { "Subnet Mask", ip4?.Ip4Mask });
            }
            // A closing spacer is added only when at least one address was written, which avoids
            // two blank rows in a row for a NIC with no IPv4 address.
            if (isAdded)
            {
                dataSource.Rows.Add(new Document.Row() { string.Empty, string.Empty });
            }
        }

        /// <summary>
        /// Writes one row per stored address of the given server type. The match compares the
        /// stored IpTypeStr string with the enum name, and requires the record Id to start with the
        /// NIC Id.
        /// </summary>
        private void AddNicServer(Realms.Realm readOnlyRealm, DataSourceXaml dataSource, Database.Models.Network.IpType ipType, string netNicId, string parameter)
        {
            int i = 0;
            string ipTypeStr = ipType.ToString();
            foreach (var ip in readOnlyRealm
                .All<NetNicIp>()
                .Where(p => p.IpTypeStr == ipTypeStr
                && p.Id.StartsWith(netNicId)))
            {
                // Only the first row carries the label. With two DNS servers, the rows are ("DNS
                // Server", first address) and ("", second address).
                string descr = i++ == 0 ? parameter : string.Empty;
                dataSource.Rows.Add(new Document.Row() { descr, ip.Address });
            }            
        }

        /// <summary>
        /// Adds a "Network category" row only when a Domain, Private or Public bit is set; None or
        /// any other bits add nothing.
        /// </summary>
        private void AddProfileInfo(DataSourceXaml dataSource, Firewall.NetFwProfileType2 netNicFwProfileType2)
        {
            if (netNicFwProfileType2 == Firewall.NetFwProfileType2.None)
            {
                return;
            }
            string category = string.Empty;
            // When several bits are set, Domain wins over Private, and Private wins over Public.
            // For example, Private|Public shows "Private".
            if ((netNicFwProfileType2 & Firewall.NetFwProfileType2.Domain) == Firewall.NetFwProfileType2.Domain)
            {
                category = "Domain";
            }
            else if ((netNicFwProfileType2 & Firewall.NetFwProfileType2.Private) == Firewall.NetFwProfileType2.Private)
            {
                category = "Private";
            }
            else if ((netNicFwProfileType2 & Firewall.NetFwProfileType2.Public) == Firewall.NetFwProfileType2.Public)
            {
                category = "Public";
            }
            if (category.IsNullOrEmpty())
            {
                return;
            }
            dataSource.Rows.Add(new Document.Row() { string.Empty, string.Empty });
            dataSource.Rows.Add(new Document.Row() { "Network category", category });
        }

        private void AddLease(Realms.Realm readOnlyRealm, DataSourceXaml dataSource, string netNicId)
        {
            // The PrefixOrigin enum name is compared as a string because the address records store
            // the origin as text. The match needs an exact NicId, and each DHCP-origin address
            // adds its own "Lease Expires" row.
            var dhcp = System.Net.NetworkInformation.PrefixOrigin.Dhcp;
            string dhcpStr = dhcp.ToString();
            foreach (var ip in readOnlyRealm
                .All<NetNicIpAddress>()
                .Where(p => p.PrefixOrigin == dhcpStr
                && p.NicId == netNicId))
            {
                dataSource.Rows.Add(new Document.Row() { "Lease Expires", ip.DhcpLeaseDate });
            }
        }

        /// <summary>
        /// Shows the pipe-joined driver paths from NicFileDrivers, one per row, with the label on
        /// the first row only.
        /// </summary>
        private void AddFileDriverInfo(DataSourceXaml dataSource, string netNicFileDriver)
        {
            if (string.IsNullOrEmpty(netNicFileDriver))
            {
                return;
            }

            // For "a.sys|b.dll", the rows are ("NIC File Drivers", "a.sys") and ("", "b.dll"). An
            // empty segment would still produce an empty row.
            string[] arrFileDriver = netNicFileDriver.Split('|');
            int fileDriverCount = 0;
            foreach (var i in arrFileDriver)
            {
                string descr = fileDriverCount++ == 0 ? "NIC File Drivers" : string.Empty;
                dataSource.Rows.Add(new Document.Row() { descr, i });
            }
        }

        /// <summary>
        /// Appends a bold italic paragraph of size 11 that heads the table that follows it.
        /// </summary>
        private void AddTitle(SdDoc sdDoc, string title)
        {
            var paragraph = new Paragraph(title)
            {
                FontSize = 11,
                FontWeight = Document.FontWeight.Bold,
                FontStyle = Document.FontStyle.Italic
            };
            sdDoc.Items.Add(paragraph);
        }

        /// <summary>
        /// Every table in this report uses two string columns with no header text: a label and a
        /// value.
        /// </summary>
        private DataSourceXaml CreateDataSource()
        {
            DataSourceXaml dataSource = new DataSourceXaml()
            {
                Columns = new List<Column>()
                {
                    new Column() { Name = "Col1", Type = typeof(string), IsEmptyHeader = true },
                    new Column() { Name = "Col2", Type = typeof(string), IsEmptyHeader = true }
                }
            };
            dataSource.IsCreatedBeforeSerialize = true;
            return dataSource;
        }
    }
}
