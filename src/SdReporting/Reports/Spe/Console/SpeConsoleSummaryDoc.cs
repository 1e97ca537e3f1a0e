/*
 * Builds the Protection Engine Console summary document. It loads the shared summary base, appends
 * a version section and then a group-count section, both read through one database reader, and
 * finally records the info-tab metadata. The group section reads the console's Assets.xml back out
 * of the archive. It counts the groups declared there and the assets assigned to each, and renders
 * one row per group. Any failure is logged and turned into an error result. The info-tab data is
 * set only after both sections have been written without an exception.
 */
using Realms;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Document;
using Diag.Lib;
using Diag.Script;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ProductName = Diag.ProductName;
using ExtensionMethods = Diag.Lib.ExtensionMethods;
using System.Xml;

namespace Diag.Reports.Spe.Console
{
    //
    // SummaryDoc of the spe console
    // 
    //

    public class SpeConsoleSummaryDoc : InfoDoc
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
            // Cancellation is kept apart from other failures: it returns Canceled without logging.
            // Any other exception is logged and reported as an error, and the info tab is left
            // unset; this includes a repeated group name in Assets.xml.
            try
            {
                string archivePath = "Documents/DalreLin/SpeConsoleSummary.xaml";
                // SdDoc is reassigned from the base summary resource before any section is added.
                // The two writers below append to its Items in call order, so the summary always
                // comes before the groups.
                SdDoc = Resource.Load<SdDoc>("SdReporting", "Diag.Reports.SummaryDocBase.xaml");

                // Both writers share this reader, and it is disposed as soon as they return, so
                // neither may hold on to it afterwards.
                using (IDbReader dbReader = sdFile.DbFile.GetDbReader())
                {
                    WriteSummary(SdDoc, dbReader, sdFile);
                    WriteGroups(SdDoc, dbReader, sdFile);
                }

                // Reached only when both sections were written; on any exception this assignment
                // is skipped.
                SdInfoTab = new SdInfoTabCache()
                {
                    ArchivePath = archivePath,
                    ProductShortNameStr = ProductName.ProductShortName.SpeConsole.ToString(),
                    Title = "Protection Engine Console"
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
            sdDoc.Items.Add(new SectionTitle("Protection Engine Console Summary"));

            DataSourceXaml dataSource = new DataSourceXaml()
            {
                Columns = new List<Column>()
                {
                    new Column() { Name = "Name", Type = typeof(string) },
                    new Column() { Name = "Value", Type = typeof(string) },
                },
                IsCreatedBeforeSerialize = true,
            };

            SdProduct product = SdProduct.Find(dbReader, ProductName.ProductShortName.SpeConsole);
            // If no console product is recorded, product is null and the Version row is still
            // added with a null value, so this table always has exactly one row.
            dataSource.Rows.Add(new Row() { "Version", product?.VersionDotted});

            Table table = new Table(dataSource.BeforeSerialize(sdFile)) { HeaderStyle = HeaderStyle };
            sdDoc.Items.Add(table);
        }

        /// <summary>
        /// Write groups
        /// </summary>
        private void WriteGroups(SdDoc sdDoc, IDbReader dbReader, ISdFile sdFile)
        {
            sdDoc.Items.Add(new SectionTitle("Protection Engine Groups"));

            // When the base-directory mapping or the archived Assets.xml is missing, this is null,
            // and the section keeps only its title with no table under it.
            string assetsXml = GetAssetsXml(dbReader, sdFile);
            if (assetsXml.IsNullOrEmpty()) { return; }

            Dictionary<string, int> groupCounts = CreateGroupCounts(assetsXml);
            if (groupCounts == null) { return; }

            Table groupTable = new Table();
            groupTable.TableColumns.Add(new TableColumn("Group", false));
            groupTable.TableColumns.Add(new TableColumn("Count", false));

            foreach (var groupCount in groupCounts)
            {
                // Example: a group A with two assets and a group B with none give the rows (A, 2)
                // and (B, 0).
                string[] data = new string[] { groupCount.Key, groupCount.Value.ToString() };
                groupTable.AddRow(data);
            }
            sdDoc.Items.Add(groupTable);
        }

        private string GetAssetsXml(IDbReader dbReader, ISdFile sdFile)
        {
            // Without this mapped base directory there is no settings path to look up, and the
            // groups section stays empty.
            string speBaseDir = sdFile.DbFile.DbData.SdMaps.Find("SpeConsole.Dir.Base");
            if (speBaseDir == null) { return null; }

            // The archive entry is located by hashing the full settings path together with the
            // reader's platform id and matching that value against DatabaseTypeId. Only the first
            // matching archive is read.
            string dbId = Path.Combine(speBaseDir, @"Settings\Assets.xml").Sha256OsId(dbReader.PlatformId);
            SdArchive archive = dbReader.All<SdArchive>().Filter( $"DatabaseTypeId == '{dbId}'").FirstOrDefault();
            if (archive != null)
            {
                return sdFile.ArchiveReader.Read(archive.ArchivePath, true);
            }

            return null;
        }
        private Dictionary<string, int> CreateGroupCounts(string xmlStr)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // A null XmlResolver stops LoadXml from resolving external DTDs or entities referenced
            // by the archived file.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(xmlStr);

            var nodes = xmlDoc.SelectNodes($"/Assets/Group");
            if (nodes == null) { return null; }

            Dictionary<string, int> groupCounts = new Dictionary<string, int>();
            foreach(XmlNode node in nodes)
            {
                string groupName = node["Name"]?.InnerText;
                if (groupName.IsNullOrEmpty()) { continue; }
                // Add throws on a repeated group name. The exception propagates to OnExecute,
                // which logs it and returns an error result instead of a partial table.
                groupCounts.Add(groupName, 0);
            }

            nodes = xmlDoc.SelectNodes($"/Assets/Single");
            if (nodes != null)
            {
                foreach (XmlNode node in nodes)
                {
                    string groupName = node["GroupName"]?.InnerText;
                    if (groupName.IsNullOrEmpty()) { continue; }
                    // An asset naming a group that is not declared under /Assets/Group is counted
                    // under that name.
                    int count;
                    // TryGetValue leaves count at 0 for a name it has not seen, so each asset adds
                    // one. Example: two assets in a declared group A turn its 0 into 2.
                    groupCounts.TryGetValue(groupName, out count);
                    groupCounts[groupName] = count + 1;
                }
            }

            return groupCounts;
        }
    }
}
