/*
 * Builds the WSS Agent summary document by loading a shared template, adding a title and a
 * two-column table of install facts, and then appending the proxy settings section. The table
 * values come from the diagnostic database: product version, MSI install date, the operation mode
 * variable, a registry GUID and two certificate lookups. The customer ID comes instead from a
 * settings text file read out of the archive. One database reader is opened in OnExecute and
 * passed to every writer, so all writes must run inside its using block. Missing data gives empty
 * cells or "Not Installed" rather than an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Diag.Database;
using Diag.Database.Models.Network;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using Diag.Document;
using Diag.Lib;
using Diag.Script;
using Realms;

namespace Diag.Reports.Wss.Agent.Doc
{
    public class SummaryDoc : InfoDoc
    {
        public override string NameSpace => new ObjectName().Namespace;
        public override string InitialTitle => "Creating Wss Agent Summary";

        /// <summary>
        /// Cancellation returns a Canceled result. Any other exception, from the template load
        /// onward, is logged and returned as an error result, so a failure in any writer ends the
        /// whole document.
        /// </summary>
        protected override CmdResult OnExecute(ISdFile sdFile)
        {
            try
            {
                string documentPath = "Documents/DalreLin/WssAgentSummary.xaml";
                SdDoc = Resource.Load<SdDoc>("SdReporting", "Diag.Reports.SummaryDocBase.xaml");

                using (IDbReader dbReader = sdFile.DbFile.GetDbReader())
                {
                    SdDoc.Items.Add(new SectionTitle("Web Security Service Agent Summary"));
                    SdDoc.Items.Add(new Paragraph());

                    WriteSummary(SdDoc, dbReader, sdFile);
                    WssProxySettings.WriteProxy(SdDoc, dbReader, sdFile);
                }
                // The info tab is assigned only after every write has succeeded. It points at the
                // archive path declared above and is tagged with the WssAgent short name.
                SdInfoTab = new SdInfoTabCache
                {
                    ArchivePath = documentPath,
                    ProductShortNameStr = ProductName.ProductShortName.WssAgent.ToString(),
                    Title = "WSS Agent"
                };

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                return CmdResult.ErrorExceptionNotReported(ex.Message);
            }
        }

        private void WriteSummary(SdDoc sdDoc, IDbReader dbReader, ISdFile sdFile)
        {
            Table table = new Table(new List<TableColumn> { new TableColumn("Col1", true), new TableColumn("Col2", true) { Width = "300" } });
            // Find can return null when the product was not recorded; the null-conditional then
            // leaves the Version cell empty instead of throwing.
            SdProduct product = dbReader.Find<SdProduct>(ProductName.ProductShortName.WssAgent.ToString());
            table.AddRow("Version", product?.VersionDotted);

            // Only the first MSI entry whose Name equals 'WSS Agent' exactly is used; with no
            // match the Install Date cell is empty.
            WinMsiProduct msi = dbReader.All<WinMsiProduct>().Filter("Name == 'WSS Agent'").FirstOrDefault();
            table.AddRow("Install Date", msi?.InstallDate);

            // When the settings file is missing or unreadable this array is null, and the lookup
            // below then returns an empty string.
            string[] wssadSettings = GetWssadSettings(sdFile);
            string customerId = GetValueFromWssadSettings(wssadSettings, "customer id:");
            table.AddRow("Customer ID", customerId);

            string wssAgentMode = SdVar.Get(dbReader, ProductName.ProductShortName.WssAgent, "OperationMode");
            table.AddRow("Operation Mode", wssAgentMode);

            WinRegValue guid = WinRegValue.Get(dbReader, @"HKEY_LOCAL_MACHINE\SOFTWARE\Alvovio\WSS Agent", "x-guid");
            table.AddRow("Installation GUID", guid?.Value);

            string entrust = GetEntrust2048Status(dbReader);
            table.AddRow("Entrust(2048) Certificate", entrust);

            string certStatus = GetWssSslInterceptCertStatus(dbReader);
            table.AddRow("WSS SSL Intercept Certificate", certStatus);

            sdDoc.Items.Add(table);
        }

        private string[] GetWssadSettings(ISdFile sdFile)
        {
            try
            {
                string settings = sdFile.ArchiveReader.Read(@"Documents/Wss/WssadSettings.txt", true);
                // Lines are split on Environment.NewLine with empty lines dropped. An empty file
                // gives null, the same result as a read exception in the catch below.
                return settings.IsNullOrEmpty() ? null : settings.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the text after the first colon of the first line that starts with name, or an
        /// empty string. For example, "customer id: 12345" splits into "customer id" and " 12345",
        /// and " 12345" is returned with its leading space.
        /// </summary>
        private string GetValueFromWssadSettings(string[] lines, string name)
        {
            if (lines is null) return string.Empty;

            foreach (string line in lines)
            {
                // StartsWith is case-sensitive, so the prefix must match the file's casing. A line
                // whose value itself contains a colon splits into more than two parts and is
                // skipped.
                if (line.StartsWith(name))
                {
                    string[] entry = line.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                    if (entry.Length == 2)
                    {
                        return entry[1];
                    }
                }
            }
            return string.Empty;
        }

        private string GetEntrust2048Status(IDbReader dbReader)
        {
            // Any certificate with this serial number counts as installed; its other fields are
            // not checked.
            NetX509Certificate entrust2048 = NetX509Certificate.FindBySerialNumber(dbReader, "3863DEF8");
            if (entrust2048 is not null)
                return "Installed";
            return "Not Installed";
        }

        private string GetWssSslInterceptCertStatus(IDbReader dbReader)
        {
            // The thumbprint constant is shared with the WssSslRootCert finding, so this status
            // and that finding always look up the same certificate.
            NetX509Certificate wssInterceptCert =
                NetX509Certificate.FindByThumbprint(dbReader, Cloud.Findings.WssSslRootCert.Thumbprint);
            if (wssInterceptCert is not null)
                return "Installed";
            return "Not Installed";
        }
    }
}
