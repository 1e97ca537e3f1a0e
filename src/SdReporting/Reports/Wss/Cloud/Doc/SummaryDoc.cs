/*
 * Builds the WSS cloud summary page on a fresh copy of the base summary document. It adds a
 * heading and a blank paragraph, then a status table filled from the archived status file, then
 * the proxy settings, and sections appear in that call order. Cancellation returns a cancelled
 * result, and any other exception is logged and returned as an error. The info tab is set only
 * after every section has been written.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Document;
using Diag.Lib;
using Diag.Script;
using Diag.Wss;
using Realms;

namespace Diag.Reports.Wss.Cloud.Doc
{
    public class SummaryDoc : InfoDoc
    {
        public override string NameSpace => new ObjectName().Namespace;
        public override string InitialTitle => "Creating Wss Cloud Summary";

        protected override CmdResult OnExecute(ISdFile sdFile)
        {
            try
            {
                string documentPath = "Documents/DalreLin/WssCloudSummary.xaml";
                // Assigning a newly loaded base document means each run starts from the base
                // content instead of appending to an earlier run's sections.
                SdDoc = Resource.Load<SdDoc>("SdReporting", "Diag.Reports.SummaryDocBase.xaml");


                // WriteProxy receives this reader, so it has to finish before the block ends and
                // the reader is disposed.
                using (IDbReader dbReader = sdFile.DbFile.GetDbReader())
                {
                    SdDoc.Items.Add(new SectionTitle("Web Security Service Summary"));
                    SdDoc.Items.Add(new Paragraph());

                    WriteSummary(SdDoc, dbReader, sdFile);
                    WssProxySettings.WriteProxy(SdDoc, dbReader, sdFile);
                }
                // This line is reached only when no section threw, so an error or cancellation
                // returns without assigning the info tab.
                SdInfoTab = new SdInfoTabCache
                {
                    ArchivePath = documentPath,
                    ProductShortNameStr = ProductName.ProductShortName.WssCloud.ToString(),
                    Title = "WSS Cloud"
                };

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                // Cancellation is not logged, unlike the general failure below.
                return CmdResult.Canceled();
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                // The exception is written to the log first, and only its message goes into the
                // result.
                return CmdResult.ErrorExceptionNotReported(ex.Message);
            }
        }

        /// <summary>
        /// Status table under its own heading. Proxy settings are written after this by the caller.
        /// </summary>
        private void WriteSummary(SdDoc sdDoc, IDbReader dbReader, ISdFile sdFile)
        {
            // The value column is given width 300, which is wider than the default label column.
            Table table = new Table(new List<TableColumn> { new TableColumn("Col1", true), new TableColumn("Col2", true) { Width = "300" } });
            sdDoc.Items.Add(new SectionTitle("Web Security Service Status"));

            AddWssStatus(sdFile, table);
            sdDoc.Items.Add(table);
        }

        /// <summary>
        /// Adds nine fixed rows in this order. When the status file cannot be loaded, every value
        /// shows "Unknown" so the table layout never changes. Shared by the Web Security and Blade
        /// summaries.
        /// </summary>
        internal static void AddWssStatus(ISdFile sdFile, Table table)
        {
            // Loaded from the archive on every call, so each document that uses this helper reads
            // the file again.
            WssStatus wssStatus = WssStatus.Load(sdFile.ArchiveReader, sdFile.Version);
            // Only the whole status object is checked for null, so a loaded status whose Status
            // property is null gives an empty cell rather than "Unknown". The same holds for the
            // eight rows below.
            string status = wssStatus is null ? "Unknown" : wssStatus.Status;
            table.AddRow("Status", status);

            string sourceIp = wssStatus is null ? "Unknown" : wssStatus.SourceIP;
            table.AddRow("Source IP", sourceIp);

            string datapod = wssStatus is null ? "Unknown" : wssStatus.Pod;
            table.AddRow("Datapod", datapod);

            string egressAdd = wssStatus is null ? "Unknown" : wssStatus.PodEgressIP;
            table.AddRow("Pod Egress Address", egressAdd);

            string egressNet = wssStatus is null ? "Unknown" : wssStatus.PodEgressNetwork;
            table.AddRow("Pod Egress Network", egressNet);

            string datacenter = wssStatus is null ? "Unknown" : wssStatus.DataCenter;
            table.AddRow("Datacenter", datacenter);

            string podIngress = wssStatus is null ? "Unknown" : wssStatus.PodIngress;
            table.AddRow("Pod Ingress", podIngress);

            string speedTest = wssStatus is null ? "Unknown" : wssStatus.SpeedTestIp;
            table.AddRow("Speedtest IP", speedTest);

            string vip = wssStatus is null ? "Unknown" : wssStatus.VIP;
            table.AddRow("VIP", vip);
        }
    }
}
