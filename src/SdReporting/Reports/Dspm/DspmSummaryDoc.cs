/*
 * Builds the Data Security summary document and its info-tab entry. It loads the shared summary
 * base document, adds a title and an empty paragraph, then looks up the product record by its
 * short name in the database. If the record exists, it adds a Name/Value table holding the
 * product's dotted version. The info-tab cache is set whether or not the product was found.
 * Cancellation returns a canceled result, and any other exception is logged and returned as an
 * error.
 */
using System;
using Diag.Database.Models.DalreLin;
using Diag.Document;
using Diag.Lib;
using Diag.Script;

namespace Diag.Reports.Dspm
{
    public class DspmSummaryDoc : InfoDoc
    {
        internal TextStyle HeaderStyle { get; } = new() {FontStyle = FontStyle.Bold};

        public override string NameSpace => new ObjectName().Namespace;
        public override string InitialTitle => "Creating Data Security Summary";

        protected override CmdResult OnExecute(ISdFile sdFile)
        {
            try
            {
                SdDoc = Resource.Load<SdDoc>("SdReporting", "Diag.Reports.SummaryDocBase.xaml");
                var dbReader = sdFile.DbFile.GetDbReader();
                // The reader is disposed at the end of this block, so every value read from the
                // product record is copied into the table before the block exits.
                using (dbReader)
                {
                    SdDoc.Items.Add(new SectionTitle("Data Security Summary"));
                    SdDoc.Items.Add(new Paragraph());
                    var product = dbReader.Find<SdProduct>(ProductName.ProductShortName.EndpointDspm.ToString());
                    // When no product record matches, the document keeps only the title and the
                    // blank paragraph, but the info tab is still filled in below.
                    if (product != null)
                    {
                        // The table receives the data source returned by BeforeSerialize with the
                        // current file, and IsCreatedBeforeSerialize is set on that source.
                        var table = new Table(new DataSourceXaml
                        {
                            Columns = new()
                            {
                                new() { Name = "Name", Type = typeof(string)},
                                new() { Name = "Value", Type = typeof(string)}
                            },
                            IsCreatedBeforeSerialize = true,
                            Rows =
                            {
                                new Row()
                                {
                                    "Version",
                                    product.VersionDotted
                                }
                            }
                        }.BeforeSerialize(sdFile));
                        
                        SdDoc.Items.Add(table);
                        SdDoc.Items.Add(new Paragraph());
                    }
                }

                // ProductShortNameStr uses the same enum value as the lookup key above, so the tab
                // and the product lookup refer to the same product.
                SdInfoTab = new SdInfoTabCache
                {
                    ArchivePath          = "Documents/DalreLin/DspmSummary.xaml",
                    ProductShortNameStr  = ProductName.ProductShortName.EndpointDspm.ToString(),
                    Title                = "Data Security"
                };

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception e)
            {
                // The exception is written to the log before only its message is returned in the
                // result.
                LogFile.Current.Write(e);
                return CmdResult.ErrorExceptionNotReported(e.Message);
            }
        }
    }
}
