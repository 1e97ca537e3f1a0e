/*
 * Builds the DLP Agent summary document from the shared summary XAML template. It adds a title,
 * then a two-column table with the agent version, the EDPA service status and the remote
 * connection of the edpa process. It then sets SdInfoTab to the agent archive path and title.
 * Cancellation returns a canceled result, and other exceptions are logged and returned through
 * ErrorExceptionReported.
 */
using Diag.Database;
using Diag.Database.Models.Dlp;
using Diag.Database.Models.Network;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using Diag.Document;
using Diag.Lib;
using Diag.Script;

using Realms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Diag.Reports.Dlp.Agent.Findings
{
    public class DlpAgentSummaryDoc : InfoDoc
    {
        public override string NameSpace => new ObjectName().Namespace;
        public override string InitialTitle => "Creating DLP Agent Summary";

        internal TextStyle HeaderStyle { get; } = new TextStyle() { FontStyle = FontStyle.Bold };

        protected override CmdResult OnExecute(ISdFile sdFile)
        {
            try
            {
                string archivePath = "Documents/DalreLin/DlpAgentSummary.xaml";

                // Load and populate XAML document
                SdDoc = Resource.Load<SdDoc>("SdReporting", "Diag.Reports.SummaryDocBase.xaml");

                using (var db = sdFile.DbFile.GetDbReader())
                {
                    SdDoc.Items.Add(new SectionTitle("Data Loss Prevention Agent Summary"));
                    SdDoc.Items.Add(new Paragraph());

                    WriteSummary(SdDoc, db);
                }

                // Create InfoTab summary
                SdInfoTab = new SdInfoTabCache()
                {
                    ArchivePath = archivePath,
                    ProductShortNameStr = ProductName.ProductShortName.DlpAgent.ToString(),
                    Title = "DLP Agent"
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
                return CmdResult.ErrorExceptionReported(ex.Message);
            }
        }

        private void WriteSummary(SdDoc sdDoc, IDbReader dbReader)
        {
            var dt = new Table(new List<TableColumn>()
            {
                new TableColumn("Col1", true),
                new TableColumn("Col2", true){Width = "200"}
            });
            var sdProduct = dbReader.Find<SdProduct>(ProductName.ProductShortName.DlpAgent.ToString());

            // A missing product row puts a null value in the Version cell instead of throwing.
            dt.AddRow("Version", sdProduct?.VersionDotted);

            // Filter takes a query string. The first EDPA service found supplies the status, and
            // no match gives Not installed.
            var service = dbReader.All<WinService>().Filter("ServiceName == 'EDPA'").FirstOrDefault();
            var status = service == null ? "Not installed" : service.Status;
            dt.AddRow("Service Status", status);

            string enforceServerDesc = "Enforce Server Connection";
            var winProcess = dbReader.All<WinProcess>().Filter("ProcessName == 'edpa'").FirstOrDefault();
            if (winProcess != null)
            {
                var remoteAddress = string.Empty;
                var ports = new StringBuilder();
                // Walks every connection of the edpa process. The first non-empty remote address
                // is kept, and each connection's remote port is appended with the ", " delimiter,
                // even when connections go to different addresses. For example, ports 8000 and
                // 8001 give "<address>, ports: 8000, 8001".
                foreach (var connection in dbReader.All<NetConnection>().Filter($"ProcessId == {winProcess.ProcessId}"))
                {
                    if (remoteAddress.IsNullOrEmpty())
                        remoteAddress = connection.RemoteAddress;

                    ports.AppendDelimited(connection.RemotePort.ToString(), ", ");
                }

                // With no connections both parts are empty, so the cell reads ", ports: ".
                dt.AddRow(enforceServerDesc, $"{remoteAddress}, ports: {ports}");
            }
            else
            {
                // Unknown means the edpa process was not in the collected process list.
                dt.AddRow(enforceServerDesc, "Unknown");
            }

            sdDoc.Items.Add(dt);
        }
    }
}
