/*
 * Produces a finding on the health of one product's definitions. Execute reads the product's
 * definition status rows, groups them by definition name, and builds one row per name. Each row
 * holds an overall status, a one-line summary and a nested block of three tables: pass/fail tests,
 * the products using each definition copy, and the directories holding those copies. The rows are
 * then ordered by status, and the result sets the finding's Status and title. Finally the rows are
 * flattened into the two-column Tests table. When there are no rows or anything throws, the
 * finding is marked as having no data.
 */
using Seltabex.Database;
using Status = Diag.Document.Status;
using Diag.Database;
using Diag.Database.Models.Syvenor;
using Diag.Document;
using Diag.Lib;
using Diag.Script;
using Realms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Diag.Reports.Syvenor
{
    //
    // Class to get the definition status
    // 
    //

    public class DefsFinding : Document.Finding
    {
        /// <summary>
        /// No Data title
        /// </summary>
        protected override string NoDataTitle => $"Unable to determine the status of the {ProductTitle} definitions";

        /// <summary>
        /// Finding title
        /// </summary>
        protected override string ExecutionTitle => "Check the status of a product's definitions";

        /// <summary>
        /// Get the definition status
        /// </summary>
        public override CmdResult Execute(ISdFile sdFile)
        {
            try
            {
                // ProductTitle is set before anything else because NoDataTitle and the error
                // message below both embed it.
                ProductTitle = (Text)sdFile.DbFile.DbData.ProductName.GetProductTitle(ProductShortName);
                using (Database.IDbReader dbReader = sdFile.DbFile.GetDbReader())
                {
                    IQueryable<SyvenorDefStatus> defs = dbReader.All<SyvenorDefStatus>().Filter($"ProductShortNameStr == '{ProductShortName}'");
                    // A product with no definition rows is reported as no data with an error
                    // result, before any table is created.
                    if (defs?.Count() == 0)
                    {
                        SetNoData();
                        return CmdResult.Error($"No definitions for {ProductTitle}", false);
                    }

                    // The order matters here. Rows must be added before OrderData sorts them and
                    // derives the finding's status and title from them.
                    DataTable findingDt = CreateFindingDt();
                    AddData(dbReader, findingDt, defs);
                    OrderData(findingDt);
                } 

                return CmdResult.Ok();
            }
            catch (Exception e)
            {
                // There is no separate cancellation branch here: every exception, cancellation
                // included, is logged and leaves the finding marked as no data.
                LogFile.Current.Write(e);
                SetNoData();
                return CmdResult.ErrorExceptionNotReported(e.Message, false);
            }
        }

        /// <summary>
        /// Create data table
        /// </summary>
        private DataTable CreateFindingDt()
        {
            List<DbColumn> columns = new List<DbColumn>();
            columns.Add(new DbColumn("Status", typeof(Status)));
            columns.Add(new DbColumn("Information", typeof(string)));
            columns.Add(new DbColumn("Tests", typeof(Element)));
            return columns.CreateDataTable("DefsFinding");
        }

        /// <summary>
        /// Add data
        /// </summary>
        private void AddData(IDbReader dbReader, DataTable findingDt, IQueryable<SyvenorDefStatus> defs)
        {
            // Tracks definition names already handled, so each name produces exactly one finding
            // row even when it has rows for several directories.
            Dictionary<string, bool> defsDone = new Dictionary<string, bool>();
            foreach (SyvenorDefStatus def in defs)
            {
                if (defsDone.ContainsKey(def.DefName)==true) { continue; }
                defsDone[def.DefName] = true;

                // Re-queries every row carrying this name, so AddDefData sees all directories for
                // the definition, not only the current row.
                IQueryable<SyvenorDefStatus> defsCurrent = defs.Where(p => p.DefName == def.DefName);
                AddDefData(dbReader, findingDt, defsCurrent);
            }
        }

        /// <summary>
        /// Add data (for one def)
        /// </summary>
        private void AddDefData(IDbReader dbReader, DataTable findingDt, IQueryable<SyvenorDefStatus> defs)
        {
            if (defs.Any() == false) { return; }

            Elements defTests = new Elements();

            Status defStatus;
            string defName;
            // CreateTests also yields the definition's status and name. The product and directory
            // tables and the summary sentence all reuse them.
            Table testTable = CreateTests(defs, out defStatus, out defName);
            defTests.Items.Add(testTable);

            Table prodTable = CreateProductsTable(dbReader, defs, defName);
            defTests.Items.Add(prodTable);

            Table dirTable = CreateDirsTable(dbReader,defs, defName);
            defTests.Items.Add(dirTable);

            string defTestStr = CreateDefTestStr(defName, defStatus);
            // Each finding row carries the status, the summary sentence and the nested Elements,
            // in that order. CreateFinalFindingDt later reads them by position 0, 1 and 2.
            findingDt.AddRow(defStatus, defTestStr, defTests);
        }

        /// <summary>
        /// Create tests
        /// </summary>
        private Table CreateTests(IQueryable<SyvenorDefStatus> defs, out Status status, out string defName)
        {
            // All rows passed in share one DefName, so the first row supplies the name. It would
            // be null only for an empty query, which AddDefData already rules out.
            SyvenorDefStatus def = defs.FirstOrDefault();
            defName = def?.DefName;

            List<DbColumn> dbColumns = new List<DbColumn>();
            dbColumns.Add(new DbColumn("Status", typeof(Status)) { IsEmptyHeader = true });
            dbColumns.Add(new DbColumn("Information", typeof(string)) { IsEmptyHeader = true });
            DataTable testDt = dbColumns.CreateDataTable($"DefFinding for {defName}");
            TestDefs(defs, testDt);

            // OrderByStatus both sorts the test rows and reports the status that becomes this
            // definition's status in the finding row.
            return new Table(testDt.OrderByStatus($"Ordered for {defName}", out status));
        }

        /// <summary>
        /// Test
        /// </summary>
        private static void TestDefs(IQueryable<SyvenorDefStatus> defs, DataTable testDt)
        {
            //Product using same def
            if (defs.Count() == 1)
            {
                // A single row for the definition name means only one copy exists. More rows mean
                // the products point at different directories, which is flagged as a high error.
                testDt.AddRow(Document.Status.Ok, $"The products are using the same directory");
            }
            else
            {
                testDt.AddRow(Document.Status.ErrorHigh, $"The products are not using the same directory");
            }

            // Three checks run once per distinct directory name. Example: a definition found in
            // two directories yields 1 + 3 × 2 = 7 test rows.
            List<string> dirsTested = new List<string>();
            foreach (SyvenorDefStatus def in defs)
            {
                if (dirsTested.Contains(def.DirName) == true) { continue; }
                dirsTested.Add(def.DirName);

                //Latest
                if (def.DefType == "CurDefs")
                    testDt.AddRow(Document.Status.Ok, $"Directory {def.DirName} is the latest");
                else
                    testDt.AddRow(Document.Status.ErrorHigh, $"Directory {def.DirName} is not the latest");

                //Check hashes
                if (def.IsGrdHashesCorrect == true)
                    testDt.AddRow(Document.Status.Ok, $"Directory {def.DirName} does not have corrupted files");
                else 
                    testDt.AddRow(Document.Status.ErrorHigh, $"Directory {def.DirName} has corrupted files");

                //Required files
                if (def.IsRequiredFilesPresent == true)
                    testDt.AddRow(Document.Status.Ok, $"Directory {def.DirName} has the required files");
                else 
                    testDt.AddRow(Document.Status.ErrorHigh, $"Directory {def.DirName} is missing required files");
            }
        }

        /// <summary>
        /// Create Products Table
        /// </summary>
        private Table CreateProductsTable(IDbReader dbReader, IQueryable<SyvenorDefStatus> defs, string defName)
        {
            List<DbColumn> prodColumns = new List<DbColumn>();
            prodColumns.Add(new DbColumn("Product", typeof(string)));
            prodColumns.Add(new DbColumn("Dir Name", typeof(string)));
            prodColumns.Add(new DbColumn("Type", typeof(string)));
            prodColumns.Add(new DbColumn("Usages", typeof(string)));
            // prodDt is disposed when the block ends. The returned Table is built from ToTable,
            // which is a separate copy of the sorted view.
            using (DataTable prodDt = prodColumns.CreateDataTable($"DefProduct for {defName}"))
            {
                List<string> defsDone = new List<string>();
                foreach (SyvenorDefStatus def in defs)
                {
                    // Each distinct SyvenorDefId is queried once, so repeated status rows for the
                    // same id do not duplicate its products.
                    if (defsDone.Contains(def.SyvenorDefId) == true) { continue; }
                    defsDone.Add(def.SyvenorDefId);

                    //Do each def!
                    IQueryable<SyvenorDefProduct> defProds = dbReader.All<SyvenorDefProduct>().Filter($"SyvenorDefId == '{def.SyvenorDefId}'").OrderBy(p => p.Product);
                    foreach (SyvenorDefProduct defProd in defProds)
                    {
                        // Shows "Same" only when the flag is true; any other value reads as
                        // "Different".
                        string usage = (defProd.IsUsage1AndUsage2Equal == true) ? "Same" : "Different";
                        prodDt.AddRow(defProd.Product, def.DirName, def.DefType, usage);
                    }
                }

                DataView prodDataView = prodDt.DefaultView;
                // The per-id OrderBy orders products within one directory only. This sort orders
                // the whole table by product across all directories.
                prodDataView.Sort = "Product asc";

                return new Table(prodDataView.ToTable()) { Title = new Text("Product Information") };
            }
        }

        /// <summary>
        /// Create Directories Table
        /// </summary>
        private Table CreateDirsTable(IDbReader dbReader, IQueryable<SyvenorDefStatus> defs, string defName)
        {
            List<DbColumn> columns = new List<DbColumn>();
            columns.Add(new DbColumn("Name", typeof(string)));
            columns.Add(new DbColumn("Type", typeof(string)));
            columns.Add(new DbColumn("Present", typeof(string)));
            columns.Add(new DbColumn("Products", typeof(string)));
            columns.Add(new DbColumn("Files", typeof(string)));
            columns.Add(new DbColumn("Hashes", typeof(string)));

            using (DataTable dirDt = columns.CreateDataTable($"DefDirectory for {defName}"))
            {
            List<string> defsDone = new List<string>();
            foreach (SyvenorDefStatus def in defs)
            {
                // Produces one directory row per distinct SyvenorDefId. Each flag that is not true
                // gives the negative label, for example "No" or "Some Missing".
                if (defsDone.Contains(def.SyvenorDefId) == true) { continue; }
                defsDone.Add(def.SyvenorDefId);

                string isDirPresent = (def.IsDirPresent == true) ? "Yes" : "No";
                string allUsing = (def.IsAllProductsUsingDef == true) ? "All Using" : "Some Using";
                string allPresent = (def.IsRequiredFilesPresent == true) ? "All Present" : "Some Missing";
                string allUncorrupted = (def.IsGrdHashesCorrect == true) ? "All Valid" : "Some Corrupted";

                dirDt.AddRow(def.DirName, def.DefType, isDirPresent, allUsing, allPresent, allUncorrupted);
            }

            DataView dirDataView = dirDt.DefaultView;
            // The result is sorted by directory name and copied by ToTable before dirDt is
            // disposed.
            dirDataView.Sort= "Name asc";

            return new Table(dirDataView.ToTable()) { Title = new Text("Directory Information") };
            }
        }

        /// <summary>
        /// Create the def test str
        /// </summary>
        private string CreateDefTestStr(string defName, Document.Status status)
        {
            // The three error levels share one message. Any other status, neither Ok nor an error
            // level, gives the "unable to determine" text.
            switch (status)
            {
                case Document.Status.Ok: return $"Definition '{defName}' has no errors";
                case Document.Status.ErrorHigh: 
                case Document.Status.ErrorLow: 
                case Document.Status.ErrorMedium: return $"Definition '{defName}' has errors";
            }
            return $"Unable to determine the status of definition '{defName}'";
        }

        /// <summary>
        /// Order data
        /// </summary>
        private void OrderData(DataTable findingDt)
        {
            // Sorting the definition rows also yields the finding-wide status, which is stored in
            // Status before the title is chosen from it.
            using (DataTable ordFindingDt = findingDt.OrderByStatus("DefsFindingSorted", out Document.Status status))
            {
                Status = status;

                string finalTitle = string.Empty;
                // Ok and no-data get their own titles; every other status, including each error
                // level, gets the "Issues detected" title.
                switch (Status)
                {
                    case Document.Status.Ok:
                        finalTitle = $"No issues detected for the {ProductTitle} definitions";
                        break;
                    case Status.ErrorNoData:
                        finalTitle = NoDataTitle;
                        break;
                    default:
                        finalTitle = $"Issues detected for the  {ProductTitle} definitions";
                        break;
                }
                SetTitle(finalTitle);

                using (DataTable finalFindingDt = CreateFinalFindingDt(ordFindingDt))
                {
                    // The grid-lined Tests table is what the finding displays, built from the
                    // flattened rows.
                    Tests = new Table(finalFindingDt) { HasGridLines = true };
                }

            }
        }

        /// <summary>
        /// Create final finding dt
        /// </summary>
        private DataTable CreateFinalFindingDt(DataTable findingDt)
        {
            DataTable finalFindingDt= CreateFinalFindingDt();
            foreach (DataRow findingRow in findingDt.Rows)
            {
                // Column 1 is the summary sentence and column 2 the nested tables. They are merged
                // into one Elements cell headed by the sentence, while the status in column 0 is
                // copied as is.
                string defTestStr = findingRow.ItemArray[1].ToString();
                Elements elements =  new Elements();
                Paragraph paragraph = new Paragraph(defTestStr);
                elements.Items.Add(paragraph);

                // A null or non-Element value leaves the cell with just the sentence.
                Element element = findingRow[2] as Element;
                if (element != null)
                {
                    elements.Items.Add(element);
                }

                finalFindingDt.AddRow(findingRow.ItemArray[0], elements);
            }

            return finalFindingDt;
        }

        /// <summary>
        /// Create final DataTable
        /// </summary>
        private DataTable CreateFinalFindingDt()
        {
            List<DbColumn> finalColumns = new List<DbColumn>();
            finalColumns.Add(new DbColumn("Status", typeof(Status)));
            // The width is set on the merged Information column because it holds the nested test,
            // product and directory tables.
            finalColumns.Add(new DbColumn("Information", typeof(Elements)){Width = "500"});
            return finalColumns.CreateDataTable("DefsFinalFinding");
        }
    }
}
