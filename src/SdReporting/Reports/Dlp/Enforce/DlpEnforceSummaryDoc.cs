/*
 * Builds the DLP Enforce summary document from the shared summary XAML template. Under one
 * database reader it appends, in order, a version table, a one-row hardware table, an Enforce
 * Server section with DLP version, install date and total agent count, and an Oracle section only
 * when an Oracle banner was collected. SdInfoTab is then set to the enforce archive path and
 * title. Cancellation returns a canceled result, and other exceptions are logged and returned as
 * an error.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Diag.Database;
using Diag.Database.Models.Dlp;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;

using Diag.Document;

using Diag.Lib;
using Diag.Script;


namespace Diag.Reports.Dlp.Enforce
{
    public class DlpEnforceSummaryDoc : InfoDoc
    {
        public override string NameSpace => new ObjectName().Namespace;
        public override string InitialTitle => "Creating DLP Enforce Summary";

        internal TextStyle HeaderStyle { get;} = new TextStyle() { FontStyle = FontStyle.Bold };

        protected override CmdResult OnExecute(ISdFile sdFile)
        {
            try
            {
                string archivePath = "Documents/DalreLin/DlpEnforceSummary.xaml";

                // Load and populate XAML document
                SdDoc = Resource.Load<SdDoc>("SdReporting", "Diag.Reports.SummaryDocBase.xaml");

                using (var db = sdFile.DbFile.GetDbReader())
                {
                    SdDoc.Items.Add(new SectionTitle("Data Loss Prevention Enforce Summary"));
                    SdDoc.Items.Add(new Paragraph());

                    // The sections appear in the document in the order of these calls.
                    WriteSummary(SdDoc, db);
                    WriteHardwareInformation(SdDoc, db);
                    WriteEnforceServerInformation(SdDoc, db);
                    WriteOracleServerInformation(SdDoc, db);
                }

                // Create InfoTab summary
                SdInfoTab = new SdInfoTabCache()
                {
                    ArchivePath = archivePath,
                    ProductShortNameStr = ProductName.ProductShortName.DlpEnforce.ToString(),
                    Title = "DLP Enforce"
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
            var sdProduct = dbReader.Find<SdProduct>(ProductName.ProductShortName.DlpEnforce.ToString());
            // A missing DlpEnforce product row leaves the Version cell null.
            dt.AddRow("Version", sdProduct?.VersionDotted);

            sdDoc.Items.Add(dt);
        }

        /// <summary>
        /// Uses the first WinSystem, WinCpu and WinMemory record. Each missing record turns its own
        /// cells into Unknown.
        /// </summary>
        private void WriteHardwareInformation(SdDoc sdDoc, IDbReader dbReader)
        {
            var winSystem = dbReader.All<WinSystem>().FirstOrDefault();
            var winCpu = dbReader.All<WinCpu>().FirstOrDefault();
            var winMemory = dbReader.All<WinMemory>().FirstOrDefault();
            var dt = new Table(new List<TableColumn>()
            {
                new TableColumn("Computer Name", false),
                new TableColumn("Operating System", false),
                new TableColumn("Processor", false),
                new TableColumn("Processor Speed in GHz", false),
                new TableColumn("# Processors", false),
                new TableColumn("Ram (GB)", false)
            });
            dt.HeaderStyle = HeaderStyle;

            // The computer name comes from a collected environment variable and is written as
            // returned, with no Unknown fallback.
            var computerName = SdVar.Get(dbReader, "MsftOs.Process.COMPUTERNAME");
            // Values are given in the same order as the six columns declared above.
            dt.AddRow(
                 computerName,
                winSystem?.Name??"Unknown",
                winCpu?.Model??"Unknown",
                winCpu != null ? winCpu.Ghz.ToString("0.0") : "Unknown",
               winCpu != null? winCpu.TotalCores.ToString() : "Unknown",
                winMemory != null?Math.Round(winMemory.TotalPhys / (double)(1024 * 1024 * 1024)).ToString("0"):"Unknown" 
            );
            sdDoc.Items.Add(dt);
        }

        private void WriteEnforceServerInformation(SdDoc sdDoc, IDbReader dbReader)
        {
            var dlpEnforcePsDLPVersion = dbReader.All<DlpEnforcePsDLPVersion>().FirstOrDefault();
            // Sums Count over all agent version rows; with no rows the total is 0.
            var agentCount = dbReader.All<DlpEnforcePsAgentVersions>().Sum(a => a.Count);
            sdDoc.Items.Add(new SectionTitle("Enforce Server Information", 1));
            sdDoc.Items.Add(new SectionTitle("Enforce Server", 2));
            sdDoc.Items.Add(new Paragraph("In order to stay current with DLP and continue receiving product updates, it is advisable to always have the latest version of the software installed."));
            var dt = new Table(new List<TableColumn>()
            {
                new TableColumn("Item", false),
                new TableColumn("Value", false)
            });
            dt.HeaderStyle = HeaderStyle;
            dt.AddRow("DLP Version", dlpEnforcePsDLPVersion?.Version ?? "Unknown");
            // A missing row or a default DateInstalled shows Unknown. Otherwise the date is
            // written as weekday, month name, day and year in the current culture.
            dt.AddRow("DLP Was Installed", dlpEnforcePsDLPVersion == null || dlpEnforcePsDLPVersion.DateInstalled == default(DateTimeOffset) ? "Unknown":dlpEnforcePsDLPVersion.DateInstalled.ToString("dddd, MMMM d, yyyy"));
            dt.AddRow("Number of DLP Agents", agentCount.ToString());
            sdDoc.Items.Add(dt);
        }
        private void WriteOracleServerInformation(SdDoc sdDoc, IDbReader dbReader)
        {
            var dlpEnforcePsOracleVersion = dbReader.All<DlpEnforcePsOracleVersion>().FirstOrDefault();

            // No Oracle record, or an empty banner, skips the whole section, including both
            // titles.
            if (dlpEnforcePsOracleVersion == null || string.IsNullOrEmpty(dlpEnforcePsOracleVersion.Banner))
            {
                return;
            }

            sdDoc.Items.Add(new SectionTitle("Oracle Server Information", 1));
            sdDoc.Items.Add(new SectionTitle("Oracle Server Version Information", 2));

            var dt = new Table(new List<TableColumn>()
            {
                new TableColumn("Banner", false)
            });
            dt.HeaderStyle = HeaderStyle;
          
            // The banner text becomes the single row of a one-column table.
            dt.AddRow(dlpEnforcePsOracleVersion.Banner);

            sdDoc.Items.Add(dt);
        }
    }
}
