/*
 * Builds the Data Center Security Server summary document. It loads the shared summary XAML
 * template, then, under one database reader, appends a title, a version table when the DcsServer
 * product record exists, and a services status section. Afterwards it sets SdInfoTab to the DCS
 * summary archive path and title. Cancellation returns a canceled result, and other exceptions are
 * logged and returned as an error. The services section catches its own errors and writes a
 * placeholder paragraph instead, so a failure there does not fail the whole document.
 */
using Diag.Database;
using Diag.Database.Models.Network;
using Diag.Database.Models.Win;
using Diag.Document;
using Diag.Lib;
using Diag.Script;
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Diag.Reports.Dcs
{
    public class DcsSummaryDoc : InfoDoc
    {
        public override string NameSpace => new ObjectName().Namespace;
        public override string InitialTitle => "Creating Data Center Security Server Summary";
        internal TextStyle HeaderStyle { get; } = new TextStyle() { FontStyle = FontStyle.Bold };

        protected override CmdResult OnExecute(ISdFile sdFile)
        {
            try
            {
                // Load and populate XAML document
                SdDoc = Resource.Load<SdDoc>("SdReporting", "Diag.Reports.SummaryDocBase.xaml");

                // The reader is disposed at the end of this block, so every query, including those
                // in WriteDcsServicesSection, has to run inside it.
                using (var dbReader = sdFile.DbFile.GetDbReader())
                {
                    SdDoc.Items.Add(new SectionTitle("Data Center Security Server Summary"));
                    SdDoc.Items.Add(new Paragraph());

                    // Create version table using DataSourceXaml
                    var sdProduct = dbReader.Find<Database.Models.DalreLin.SdProduct>(ProductName.ProductShortName.DcsServer.ToString());
                    // Find returns null when no product row is keyed by the DcsServer name. In
                    // that case the version table and its spacer paragraph are both left out.
                    if (sdProduct != null)
                    {
                        // Two-column name/value table with a single Version row.
                        // BeforeSerialize(sdFile) is called on the data source before it is
                        // wrapped in a Table.
                        var versionTable = new Table(new DataSourceXaml()
                        {
                            Columns = new List<Column>
                            {
                                new Column { Name = "Name", Type = typeof(string)},
                                new Column { Name = "Value", Type = typeof(string)}
                            },
                            Rows =
                            {
                                new Row{"Version", sdProduct.VersionDotted}
                            },
                            IsCreatedBeforeSerialize = true
                        }.BeforeSerialize(sdFile));

                        SdDoc.Items.Add(versionTable);
                        SdDoc.Items.Add(new Paragraph());
                    }

                    // Add DCS services status table
                    WriteDcsServicesSection(SdDoc, dbReader, sdFile);
                }

                // Create InfoTab summary
                SdInfoTab = new Database.Models.DalreLin.SdInfoTabCache()
                {
                    ArchivePath = "Documents/DalreLin/DcsSummary.xaml",
                    ProductShortNameStr = ProductName.ProductShortName.DcsServer.ToString(),
                    Title = "Data Center Security Server"
                };

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                // Cancellation is returned as canceled and is neither logged nor treated as an
                // error.
                return CmdResult.Canceled();
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                return CmdResult.ErrorExceptionNotReported(ex.Message);
            }
        }

        /// <summary>
        /// Appends a titled table of service rows. It adds one row for each expected service name,
        /// found or not, then one row for each service whose name starts with MSSQL$, ignoring
        /// case. Null fields fall back to Unknown or Not Available.
        /// </summary>
        private void WriteDcsServicesSection(SdDoc sdDoc, IDbReader dbReader, ISdFile sdFile)
        {
            try
            {
                // Add section title
                sdDoc.Items.Add(new SectionTitle("DCS Server Services Status"));

                // Create table using XAML approach
                var dt = new DataSourceXaml()
                {
                    Columns = new List<Column>
                    {
                        new Column { Name = "Service Name", Type = typeof(string) },
                        new Column { Name = "Status", Type = typeof(string) },
                        new Column { Name = "Start Mode", Type = typeof(string) },
                        new Column { Name = "Display Name", Type = typeof(string) }
                    },
                    IsCreatedBeforeSerialize = true
                };

                // Check for known DCS services
                var expectedServices = new[] { "DCSCommunicationServer", "SQLBrowser" };

                // Add expected services
                foreach (var serviceName in expectedServices)
                {
                    // This name match is exact and case-sensitive, unlike the MSSQL$ prefix test
                    // below. If names repeat, the first match wins.
                    var service = dbReader.All<WinService>().FirstOrDefault(s => s.ServiceName == serviceName);
                    if (service != null)
                    {
                        dt.Rows.Add(new Row
                        {
                            serviceName,
                            service.Status ?? "Unknown",
                            service.StartMode ?? "Unknown",
                            service.DisplayName ?? "Not Available"
                        });
                    }
                    else
                    {
                        // A missing expected service still gets a row, so each expected name
                        // appears exactly once in the table.
                        dt.Rows.Add(new Row
                        {
                            serviceName,
                            "Not Found",
                            "N/A",
                            "N/A"
                        });
                    }
                }

                // Also scan for any MSSQL instance services
                var allServices = dbReader.All<WinService>();
                foreach (var service in allServices)
                {
                    // The null check guards StartsWith. For example, MSSQL$SQLEXPRESS matches,
                    // while MSSQLSERVER does not because it lacks the $.
                    if (service.ServiceName != null &&
                        service.ServiceName.StartsWith("MSSQL$", StringComparison.OrdinalIgnoreCase))
                    {
                        dt.Rows.Add(new Row
                        {
                            service.ServiceName,
                            service.Status ?? "Unknown",
                            service.StartMode ?? "Unknown",
                            service.DisplayName ?? "Not Available"
                        });
                    }
                }

                // Only add table if we have rows
                if (dt.Rows.Count > 0)
                {
                    // The same BeforeSerialize step as the version table runs before the data is
                    // wrapped and added.
                    var table = new Table(dt.BeforeSerialize(sdFile));
                    sdDoc.Items.Add(table);
                }
                else
                {
                    sdDoc.Items.Add(new Paragraph("No DCS services found."));
                }

                // The spacer paragraph after the section is added on the error path as well.
                sdDoc.Items.Add(new Paragraph());
            }
            catch (Exception ex)
            {
                // The section title added at the start stays in the document. The partly filled
                // table is not added, because the table is only appended near the end of the try
                // block.
                LogFile.Current.Write(ex, "Error creating DCS services section");
                // Add a simple paragraph instead of failing
                sdDoc.Items.Add(new Paragraph("Error retrieving DCS services information."));
                sdDoc.Items.Add(new Paragraph());
            }
        }
    }
}
