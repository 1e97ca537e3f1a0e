/*
 * Builds the Endpoint Security summary document for EndpointXDR from the database and records its
 * archive path in SdInfoTab. OnExecute loads a base document from resources and adds a title. It
 * then adds a version table when the EndpointXDR product record exists, followed by Engines and
 * Content tables drawn from SdVersion rows grouped by id. SdInfoTab is assigned only after every
 * section is written, so a failure or cancellation skips setting it. Exceptions are turned into
 * CmdResult values instead of being rethrown.
 */
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Document;
using Diag.Lib;
using Diag.Script;
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Diag.Reports.Xdr
{
    public class XdrSummaryDoc : InfoDoc
    {
        /// <summary>
        /// Bold header style used by the Engines and Content tables; the version table does not use
        /// it.
        /// </summary>
        internal TextStyle HeaderStyle { get; } = new TextStyle { FontStyle = FontStyle.Bold };
        public override string NameSpace    => new ObjectName().Namespace;
        public override string InitialTitle => "Creating Endpoint Security Summary";
        protected override CmdResult OnExecute(ISdFile sdFile) {
            try {
                // In this method this path is used only to fill SdInfoTab below.
                string archivePath = "Documents/DalreLin/XdrSummary.xaml";
                SdDoc = Resource.Load<SdDoc>("SdReporting", "Diag.Reports.SummaryDocBase.xaml");

                using (var dbReader = sdFile.DbFile.GetDbReader()) {
                    SdDoc.Items.Add(new SectionTitle("Endpoint Security Summary"));
                    SdDoc.Items.Add(new Paragraph());
                    // Looks the product up with its enum name as the key. A missing record skips
                    // only the version table; the Engines and Content sections are still written.
                    var product = dbReader.Find<SdProduct>(nameof(ProductName.ProductShortName.EndpointXDR));
                    if (product != null) {
                        var table1DataSource = new DataSourceXaml {
                            Columns = new List<Column> {
                                new Column{Name = "Name",  Type = typeof(string)},
                                new Column{Name = "Value", Type = typeof(string)},
                            },
                            IsCreatedBeforeSerialize = true
                        };
                        // Keeps the text after the last ':', so "abc:14.3.1" gives "14.3.1". A
                        // value without ':' is kept whole, and a null value becomes an empty
                        // version.
                        var version = (product.VersionDotted ?? string.Empty).Split(new []{':'}).Last();
                        table1DataSource.Rows.Add( new Row { "Version", version } );

                        var table1 = new Table(table1DataSource.BeforeSerialize(sdFile));
                        SdDoc.Items.Add(table1);
                        SdDoc.Items.Add(new Paragraph());
                    }

                    WriteSection(SdDoc, dbReader, sdFile, "Engines",  "SepBlade.Engine");
                    WriteSection(SdDoc, dbReader, sdFile, "Content",  "SepBlade.Content");
                }
                SdInfoTab = new SdInfoTabCache {
                    ArchivePath          = archivePath,
                    ProductShortNameStr  = nameof(ProductName.ProductShortName.EndpointXDR),
                    Title                = "Endpoint Security",
                };
                return CmdResult.Ok();
            }
            catch (OperationCanceledException) {
                return CmdResult.Canceled();
            }
            catch (Exception e) {
                LogFile.Current.Write(e);
                return CmdResult.ErrorExceptionNotReported(e.Message);
            }
        }

        /// <summary>
        /// Writes one row per SdVersion whose GroupId equals groupId, sorted by Name, with its Name
        /// and Version. When no rows match, nothing is added, not even the section title.
        /// </summary>
        private void WriteSection(SdDoc sdDoc, IDbReader dbReader, ISdFile sdFile, string title, string groupId) {
            // Realm filter with groupId bound to $0; the sort by Name is applied afterwards, over
            // the resulting collection.
            var sdVersions = dbReader.All<SdVersion>().Filter("GroupId == $0", groupId).AsRealmCollection()
               .OrderBy(p => p.Name);
            var dataSource = new DataSourceXaml {
                Columns = new List<Column> {
                    new Column {Name = "Name",    Type = typeof(string)},
                    new Column {Name = "Version", Type = typeof(string)},
                },
                IsCreatedBeforeSerialize = true
            };
            foreach (var sdVersion in sdVersions) {
                dataSource.Rows.Add(new Row {
                    (sdVersion.Name),
                    (sdVersion.Version),
                });
            }
            if (dataSource.Rows.Count == 0) {
                return;
            }
            sdDoc.Items.Add(new SectionTitle(title));
            var table = new Table(dataSource.BeforeSerialize(sdFile)) {HeaderStyle = HeaderStyle};
            sdDoc.Items.Add(table);
        }
    }
}
