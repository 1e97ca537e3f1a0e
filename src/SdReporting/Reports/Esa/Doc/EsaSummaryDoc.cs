/*
 * Builds the Endpoint Security Agent summary document and its info-tab entry. After the base
 * document is loaded and a title is added, WriteSection is called once per version group. Each
 * call queries the version records whose GroupId matches the group, sorts them by Name and adds a
 * titled Name/Version table. A group with no records adds nothing. Exceptions are handled as in
 * the other summary documents: cancellation returns a canceled result, and any other error is
 * logged and returned with its message.
 */
using System;
using System.Linq;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Document;
using Diag.Lib;
using Diag.Script;
using Realms;

namespace Diag.Reports.Esa.Doc
{
    public class EsaSummaryDoc : InfoDoc
    {
        internal TextStyle HeaderStyle { get; } = new() {FontStyle = FontStyle.Bold};

        public override string NameSpace => new ObjectName().Namespace;
        public override string InitialTitle => "Creating Endpoint Security Agent Summary";

        protected override CmdResult OnExecute(ISdFile sdFile)
        {
            try
            {
                string archivePath = "Documents/DalreLin/EsaSummary.xaml";
                SdDoc = Resource.Load<SdDoc>("SdReporting", "Diag.Reports.SummaryDocBase.xaml");
                using (var dbReader = sdFile.DbFile.GetDbReader())
                {
                    SdDoc.Items.Add(new SectionTitle("Endpoint Security Agent Summary"));
                    SdDoc.Items.Add(new Paragraph());
                    // The call order sets the section order: Engines comes before Content. Both
                    // calls share the open reader, so they must run inside this using block.
                    WriteSection(SdDoc, dbReader, sdFile, "Engines", "Esa.Engine");
                    WriteSection(SdDoc, dbReader, sdFile, "Content", "Esa.Content");
                }

                SdInfoTab = new SdInfoTabCache
                {
                    ArchivePath          = archivePath,
                    ProductShortNameStr  = ProductName.ProductShortName.Sea.ToString(),
                    Title                = "Endpoint Security Agent"
                };

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
                return CmdResult.ErrorExceptionNotReported(e.Message);
            }
        }

        private void WriteSection(SdDoc sdDoc, IDbReader dbReader, ISdFile sdFile,
            string title, string groupId)
        {
            // The group id is passed as the $0 query argument rather than joined into the filter
            // string. Sorting happens in memory after AsRealmCollection, and the query runs when
            // the list is enumerated below.
            var list = dbReader
                .All<SdVersion>()
                .Filter("GroupId == $0", groupId)
                .AsRealmCollection()
                .OrderBy(p=>p.Name);
            
            var dataSourceXaml = new DataSourceXaml
            {
                Columns = new()
                {
                    new() { Name = "Name", Type = typeof(string)},
                    new() { Name = "Version", Type = typeof(string)}
                },
                IsCreatedBeforeSerialize = true
            };
            foreach (var version in list)
            {
                dataSourceXaml.Rows.Add(new Row()
                {
                    version.Name,
                    version.Version
                });
            }

            // An empty group returns before adding its SectionTitle, so it leaves no orphan
            // heading. If both groups are empty, the document holds only the main title and a
            // paragraph.
            if (dataSourceXaml.Rows.Count == 0)
                return;

            sdDoc.Items.Add(new SectionTitle(title));
            // HeaderStyle is the bold style from this class's property.
            var table = new Table(dataSourceXaml.BeforeSerialize(sdFile))
            {
                HeaderStyle = HeaderStyle
            };
            sdDoc.Items.Add(table);
        }
    }
}
