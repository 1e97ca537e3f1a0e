/*
 * Builds the Web Security summary document with the same layout as the Cloud SWG summary: title,
 * version table, Engines and Content tables, service status and proxy settings. Version records
 * are read from the same WssBlade groups, while the product version and the info tab use the
 * WssWebSecurity short name. One database reader is opened in OnExecute and shared by the writers,
 * which add items in display order. Any exception other than cancellation is logged and returned
 * as an error result, and the info tab is then left unset.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Document;
using Diag.Script;
using Realms;
using System.Linq;
using Diag.Lib;
using Diag.Wss;

namespace Diag.Reports.Wss.WebSecurity
{
    public class WssWebSecuritySummaryDoc : InfoDoc
    {
        public override string NameSpace => new ObjectName().Namespace;
        public override string InitialTitle => "Creating Web Security Summary";

        /// <summary>
        /// Bold style for the header row of the Engines and Content tables built by WriteSection.
        /// </summary>
        internal TextStyle HeaderStyle { get; } = new TextStyle
        {
            FontStyle = FontStyle.Bold
        };


        protected override CmdResult OnExecute(ISdFile sdFile)
        {
            try
            {
                string documentPath = "Documents/DalreLin/WssWebSecuritySummary.xaml";
                SdDoc = Resource.Load<SdDoc>("SdReporting", "Diag.Reports.SummaryDocBase.xaml");


                using (IDbReader dbReader = sdFile.DbFile.GetDbReader())
                {
                    SdDoc.Items.Add(new SectionTitle("Alvovio Web Security Summary"));
                    SdDoc.Items.Add(new Paragraph());

                    WriteSummary(SdDoc, dbReader);
                    // The group ids are the WssBlade ones, so both sections list the same version
                    // records as the Cloud SWG summary.
                    WriteSection(SdDoc, dbReader, sdFile, "Engines", "WssBlade.Engine");
                    WriteSection(SdDoc, dbReader, sdFile, "Content", "WssBlade.Content");
                    WriteServiceStatus(SdDoc, dbReader,sdFile);
                    WssProxySettings.WriteProxy(SdDoc, dbReader, sdFile);
                }
                // Set only after every section is written; the archive path and the WssWebSecurity
                // short name tie this tab to the document built above.
                SdInfoTab = new SdInfoTabCache
                {
                    ArchivePath = documentPath,
                    ProductShortNameStr = ProductName.ProductShortName.WssWebSecurity.ToString(),
                    Title = "Web Security"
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
            Table table = new Table(new List<TableColumn> { new TableColumn("Col1", true), new TableColumn("Col2", true) { Width = "300" } });
            SdProduct product = dbReader.Find<SdProduct>(ProductName.ProductShortName.WssWebSecurity.ToString());
            StringBuilder versionStr = new StringBuilder();

            // Without a product record or a dotted version the cell is an empty string; a
            // malformed version makes new Version throw, which the catch in OnExecute handles.
            if (product is not null && !product.VersionDotted.IsNullOrEmpty())
            {
                var version = new Version(product.VersionDotted);
                versionStr.Append(version.ToMinetiaStandard());
                versionStr.Append($" build {version.Revision}");
            }

            table.AddRow("Version", versionStr.ToString());
            sdDoc.Items.Add(table);
        }

        private void WriteSection(SdDoc sdDoc, IDbReader dbReader, ISdFile sdFile, string title, string groupId)
        {
            // Filtering happens in the database query and the Name ordering in LINQ, so rows come
            // out alphabetical by name.
            var versions = dbReader.All<SdVersion>().Filter("GroupId == $0", groupId).AsRealmCollection().OrderBy(p => p.Name);
            DataSourceXaml dataSource = new DataSourceXaml() { Columns = new List<Column> 
            { 
                    new Column() { Name = "Name", Type = typeof(string) },
                    new Column() { Name = "Version", Type = typeof(string)} 
            }, IsCreatedBeforeSerialize = true };
            foreach (SdVersion version in versions)
            {
                dataSource.Rows.Add(new Row() { version.Name, version.Version });
            }
            // An empty group returns before its heading is added, so the document shows no empty
            // section.
            if (dataSource.Rows.Count == 0) return;

            sdDoc.Items.Add(new SectionTitle(title));
            Table table = new Table(dataSource.BeforeSerialize(sdFile))
            {
                HeaderStyle = HeaderStyle
            };

            sdDoc.Items.Add(table);
        }


        private void WriteServiceStatus(SdDoc sdDoc, IDbReader dbReader,ISdFile sdFile)
        {
            Table table = new Table(new List<TableColumn> { new TableColumn("Col1", true), new TableColumn("Col2", true) { Width = "300" } });
            sdDoc.Items.Add(new SectionTitle("Service Status"));

            // The shared AddWssStatus helper from the Cloud summary document fills the rows from
            // the archive; the heading is added before the table so it appears above it.
            Cloud.Doc.SummaryDoc.AddWssStatus(sdFile, table);
            sdDoc.Items.Add(table);
        }
    }
}
