/*
 * Produces the System Summary info document. It loads the base summary layout from an embedded
 * resource, then appends a section title and a two-column table of collection details, OS name and
 * memory figures read from the database. Finally it registers the tab through SdInfoTab.
 * Cancellation is returned as Canceled without logging; other exceptions are logged and returned
 * as errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Diag.Database;
using Diag.Database.Models.Os;
using Diag.Database.Models.DalreLin;
using Diag.Document;
using Diag.Lib;
using Diag.Script;
using Realms;

namespace Diag.Reports.Linux
{
    /// <summary>
    ///     Creates an InfoDoc for System Summary
    /// </summary>
    public class LinuxSummaryDoc : InfoDoc
    {
        public override string NameSpace => new ObjectName().Namespace;
        public override string InitialTitle => "Creating Windows Summary";

        /// <summary>
        ///     Defines the table's TextStyle.
        /// </summary>
        internal TextStyle HeaderStyle { get; } = new TextStyle {FontStyle = FontStyle.Bold};

        protected override CmdResult OnExecute(ISdFile sdFile)
        {
            try
            {
                string setInfoPath = "Documents/DalreLin/SystemInfo.xaml";

                // SdDoc must be loaded before WriteSummary, which appends to its Items.
                SdDoc = Resource.Load<SdDoc>("SdReporting", "Diag.Reports.SummaryDocBase.xaml");

                using (var dbReader = sdFile.DbFile.GetDbReader())
                {
                    WriteSummary(SdDoc, dbReader);
                }

                SdInfoTab = new SdInfoTabCache
                {
                    ArchivePath = setInfoPath,
                    ProductShortNameStr = ProductName.ProductShortName.MsftOs.ToString(),
                    Title = "System Summary"
                };

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                // OperationCanceledException is caught ahead of the general handler so a
                // cancellation is not logged as a failure.
                return CmdResult.Canceled();
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
                return CmdResult.ErrorExceptionNotReported(e.Message);
            }
        }

        void WriteSummary(SdDoc sdDoc, IDbReader dbReader)
        {
            sdDoc.Items.Add(new SectionTitle("System Summary"));

            var table = new Table(new List<TableColumn>
            {
                new TableColumn("Col1", true),
                new TableColumn("Col2", true) {Width = "600"}
            });

            // Each value comes from an SdVar lookup by variable name; only User is replaced by an
            // empty string when the lookup returns null.
            table.AddRow("Date Collected", SdVar.Get(dbReader, ProductName.ProductShortName.DalreLin, "DateCreated"));
            table.AddRow("Time Zone", SdVar.Get(dbReader, "DalreLin.TimeZone"));
            table.AddRow("Collected by",
                $"{SdVar.Get(dbReader, "DalreLin.CreatedBy")} v{SdVar.Get(dbReader, "DalreLin.Version")}");
            table.AddRow("Command Line", SdVar.Get(dbReader, "DalreLin.SafeCommandLine"));
            table.AddRow("User", SdVar.Get(dbReader, "MsftOs.Process.USER") ?? "");
            table.AddRow("Computer Name", SdVar.Get(dbReader, "MsftOs.Process.HOSTNAME"));

            // The OS and memory rows are added only when such a record exists, and only the first
            // record is used.
            var osSystem = dbReader.All<OsSystem>().FirstOrDefault();
            if (osSystem != null)
            {
                AddWinSystem(table, osSystem, dbReader);
            }

            var memory = dbReader.All<OsMemory>().FirstOrDefault();
            if (memory != null)
            {
                // The memory strings are used as stored, and the load figure gets a trailing
                // percent sign.
                table.AddRow("Physical memory",
                    "Total: " + memory.TotalPhysStr + "  Free: " + memory.AvailPhysStr + " Load: " +
                    memory.MemoryLoadStr + "%");
            }

            sdDoc.Items.Add(table);
        }

        void AddWinSystem(Table table, OsSystem osSystem, IDbReader dbReader)
        {
            // The OS type row is fixed text; only the OS name comes from the record.
            table.AddRow("OS Type", "64-bit");
            table.AddRow("OS", osSystem.Name);
        }
    }
}
