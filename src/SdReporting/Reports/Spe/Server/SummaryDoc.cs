/*
 * Builds the Protection Engine Server summary document from the shared summary base: a one-row
 * version table followed by a license section, both read through one database reader. License rows
 * come from the Syvenor license records for the server product that are flagged as summaries. Each
 * row's status is collapsed into a valid or invalid label. Any failure is logged and returned as
 * an error result, and the info-tab metadata is set only after both sections are written.
 */
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Document;
using Diag.Lib;
using Diag.Script;
using System;
using System.Collections.Generic;
using System.Linq;
using ProductName = Diag.ProductName;
using System.Data;
using ExtensionMethods = Diag.Lib.ExtensionMethods;
using Realms;
using Diag.Database.Models.Syvenor;

namespace Diag.Reports.Spe.Server
{
    //
    // SummaryDoc of the spe server
    // 
    //

    public class SummaryDoc : InfoDoc
    {
        //Store the header styles
        internal TextStyle HeaderStyle { get; } = new TextStyle() { FontStyle = FontStyle.Bold };

        //Get the name space of the class
        public override string NameSpace => new ObjectName().Namespace;

        //Initial title to display while executing
        public override string InitialTitle => "Creating Protection Engine Summary";

        //Execute code
        protected override CmdResult OnExecute(ISdFile sdFile)
        {
            // Cancellation returns Canceled without logging. Every other exception is logged and
            // reported as an error, and SdInfoTab stays unset.
            try
            {
                string archivePath = "Documents/DalreLin/SpeServerSummary.xaml";
                // SdDoc is reassigned from the base resource first; the summary and license
                // writers then append to it in that order.
                SdDoc = Resource.Load<SdDoc>("SdReporting", "Diag.Reports.SummaryDocBase.xaml");

                // The reader is disposed once both writers return, so the license query results
                // are materialized inside WriteLicense.
                using (IDbReader dbReader = sdFile.DbFile.GetDbReader())
                {
                    WriteSummary(SdDoc, dbReader, sdFile);
                    WriteLicense(SdDoc, dbReader, sdFile);
                }

                // Runs only after both sections succeeded.
                SdInfoTab = new SdInfoTabCache()
                {
                    ArchivePath = archivePath,
                    ProductShortNameStr = ProductName.ProductShortName.SpeServer.ToString(),
                    Title = "Protection Engine Server"
                };
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
                return CmdResult.ErrorExceptionNotReported(e.Message, false);
            }

            return CmdResult.Ok();
        }
        /// <summary>
        /// Write summary
        /// </summary>
        private void WriteSummary(SdDoc sdDoc, IDbReader dbReader, ISdFile sdFile)
        {
            sdDoc.Items.Add(new SectionTitle("Protection Engine Server Summary"));

            DataSourceXaml dataSource = new DataSourceXaml()
            {
                Columns = new List<Column>()
                {
                    new Column() { Name = "Name", Type = typeof(string) },
                    new Column() { Name = "Value", Type = typeof(string) },
                },
                IsCreatedBeforeSerialize = true,
            };

            SdProduct product = SdProduct.Find(dbReader, ProductName.ProductShortName.SpeServer);
            // A missing server product leaves product null; the Version row is still added, with a
            // null value.
            dataSource.Rows.Add(new Row() { "Version", product?.VersionDotted });

            Table table = new Table(dataSource.BeforeSerialize(sdFile)) { HeaderStyle = HeaderStyle };
            sdDoc.Items.Add(table);
        }

        /// <summary>
        /// Write license information
        /// </summary>
        private void WriteLicense(SdDoc sdDoc, IDbReader dbReader, ISdFile sdFile)
        {
            string shortName = ProductName.ProductShortName.SpeServer.ToString();
            // Licenses are narrowed twice: the Realm filter keeps records for the server short
            // name, then only those with IsSummary equal to true remain. ToArray materializes the
            // result so its Length can be tested and the rows iterated.
            SyvenorLicense[] licences = dbReader.All<SyvenorLicense>()
                .Filter($"ProductShortNameStr == '{shortName}'").AsRealmCollection()
                .Where(p => p.IsSummary == true).ToArray();

            // The title is added before the empty check, so an empty result still shows the
            // heading, followed by a "No licenses found" line instead of an empty table.
            sdDoc.Items.Add(new SectionTitle("License Information"));
            if (licences.Length == 0)
            {
                sdDoc.Items.Add(new Text("No licenses found"));
                return;
            }

            DataSourceXaml dataSource = new DataSourceXaml()
            {
                Columns = new List<Column>()
                {
                    new Column() { Name = "Name", Type = typeof(string) },
                    new Column() { Name = "Count", Type = typeof(string) },
                    new Column() { Name = "Status", Type = typeof(string) },
                    new Column() { Name = "Expiry Date", Type = typeof(string) },
                    new Column() { Name = "Days Left", Type = typeof(string) },
                },
                IsCreatedBeforeSerialize = true,
            };

            foreach (SyvenorLicense license in licences)
            {
                string status = GetStatusStr(license.LicStatus);
                // Values go in the same order as the five declared columns: name, count, status
                // label, expiry and days left, each taken as stored on the license.
                dataSource.Rows.Add(new Row() { license.Name, license.Count, status, license.Expiry, license.DaysLeft });
            }

            Table table = new Table(dataSource.BeforeSerialize(sdFile)) { HeaderStyle = HeaderStyle };
            sdDoc.Items.Add(table);
        }
        private string GetStatusStr(SyvenorLicense.Enums.LicStatus licStatus)
        {
            // Four statuses count as valid; every other value, including any not listed here,
            // falls through to "Invalid License". For example, FutureStartDate reads as valid even
            // though that license has not begun.
            switch (licStatus)
            {
                case SyvenorLicense.Enums.LicStatus.Perpetual:
                case SyvenorLicense.Enums.LicStatus.NotExpired:
                case SyvenorLicense.Enums.LicStatus.Unlimited:
                case SyvenorLicense.Enums.LicStatus.FutureStartDate: return "Valid License";
            }

            return "Invalid License";
        }
    }
}
