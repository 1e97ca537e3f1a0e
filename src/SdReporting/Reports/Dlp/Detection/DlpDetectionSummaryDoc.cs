/*
 * Builds the DLP Detection summary document from the shared summary XAML template. It adds a
 * title, then a table with the detection server version and one status row for each service named
 * in the collected Services variable. SdInfoTab is then set to the detection archive path and
 * title. Cancellation returns a canceled result, and other exceptions are logged and returned as
 * an error.
 */
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using Diag.Database;
using Diag.Document;
using Diag.Lib;
using Diag.Script;
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;
using Diag.Database.Models.Dlp;

namespace Diag.Reports.Dlp.Detection
{
    public class DlpDetectionSummaryDoc : InfoDoc
    {
        public override string NameSpace => new ObjectName().Namespace;
        public override string InitialTitle => "Creating DLP Detection Summary";

        internal TextStyle HeaderStyle { get; } = new TextStyle() { FontStyle = FontStyle.Bold };

        protected override CmdResult OnExecute(ISdFile sdFile)
        {
            try
            {
                string archivePath = "Documents/DalreLin/DlpDetectionSummary.xaml";

                // Load and populate XAML document
                SdDoc = Resource.Load<SdDoc>("SdReporting", "Diag.Reports.SummaryDocBase.xaml");

                using (var db = sdFile.DbFile.GetDbReader())
                {
                    SdDoc.Items.Add(new SectionTitle("Data Loss Prevention Detection Summary"));
                    SdDoc.Items.Add(new Paragraph());

                    WriteSummary(SdDoc, db);
                }

                // Create InfoTab summary
                SdInfoTab = new SdInfoTabCache()
                {
                    ArchivePath = archivePath,
                    ProductShortNameStr = ProductName.ProductShortName.DlpDetection.ToString(),
                    Title = "DLP Detection"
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

        private void WriteSummary(SdDoc sdDoc, IDbReader dbReader)
        {
            var dt = new Table(new List<TableColumn>()
            {
                new TableColumn("Col1", true),
                new TableColumn("Col2", true){Width = "200"}
            });
            var sdProduct = dbReader.Find<SdProduct>(ProductName.ProductShortName.DlpDetection.ToString());
            // A missing product row leaves the Version cell null.
            dt.AddRow("Version", sdProduct?.VersionDotted);

            // Services is a comma-separated list of Windows service names stored as a DlpDetection
            // variable. A null or empty value produces no service rows.
            var services = SdVar.Get<string>(dbReader, ProductName.ProductShortName.DlpDetection, "Services");
            if (!services.IsNullOrEmpty())
            {
                // Empty entries are dropped and each name is trimmed. For example, "SvcA, SvcB,,"
                // yields SvcA and SvcB, while an entry of only spaces survives the split and
                // becomes an empty name.
                var splitServices = services.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var service in splitServices)
                {
                    var serviceName = service.Trim();
                    // The name is passed as query argument $0 instead of being built into the
                    // query text. The first match supplies the status, and a missing service shows
                    // Not installed.
                    var winService = dbReader.All<WinService>()
                        .Filter("ServiceName == $0", serviceName)
                        .FirstOrDefault();
                    var serviceValue = winService == null ? "Not installed" : winService.Status;
                    dt.AddRow($"Service '{serviceName}' Status", serviceValue);
                }
            }

            sdDoc.Items.Add(dt);
        }
    }
}
