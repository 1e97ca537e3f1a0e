/*
 * Checks the health of definition directories for one product, using SyvenorDefStatus rows matched
 * by the product short name. The rows are grouped by definition name. For each name, TestDefs
 * builds pass/fail checks: directory count against the allowed maximum, whether each directory is
 * the latest, and file hashes and required files. That check then gets two informational tables,
 * one of products and one of directories, each sorted by name. The fact is an error if any
 * top-level check has Error status.
 */
using Seltabex.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Diag.Database;
using Diag.Database.Models.Syvenor;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Realms;
using Enums = Diag.Database.Models.DalreLin.SdFact.Enums;

namespace Diag.Facts.Syvenor
{
    /// <summary>
    /// The file defs fact executor.
    /// </summary>
    public class Defs : FactCreator
    {/// <summary>
     /// Gets or sets the Id.
     /// </summary>
     /// <value>The Id.</value>
        public override string Id => "Defs";

        protected override string NoDataTitle => "Unable to determine the status of the " + ProductTitle + " definitions";

        /// <summary>
        /// The short product name.
        /// </summary>
        public string DataProductShortName { get; set; }

        protected override FactStatus OnExecute(ISdFile sdFile, SdFactCache sdFact)
        {
            using (var dbReader = sdFile.DbFile.GetDbReader())
            {
                var dataProductShortName = DataProductShortName ?? ProductShortName.ToString();
                var defs = dbReader.All<SyvenorDefStatus>().Filter("ProductShortNameStr == $0", dataProductShortName);
                // No rows means no data: the method returns early through SetNoData without
                // setting a sentence or status here.
                if (defs != null && defs.Count() == 0)
                {
                    SetNoData(sdFact);
                    return FactStatus.Ok();
                }
                AddData(sdFact, dbReader, defs);
                // Only the per-definition checks added by AddDefData are inspected, and each of
                // those is either Ok or Error as set in TestDefs.
                var isErrors = sdFact.SdFactChecks.Any(p => p.Status == Enums.Status.Error);
                sdFact.Fact = isErrors ? "Issues detected for the " + ProductTitle + " definitions" : "No issues detected for the " + ProductTitle + " definitions";
                sdFact.Status = isErrors ? Enums.Status.Error : Enums.Status.Ok;
            }
            return FactStatus.Ok();
        }

        private void AddData(SdFactCache sdFact, IDbReader dbReader, IQueryable<SyvenorDefStatus> defs)
        {
            // Tracks which definition names are already handled, so each name is processed once
            // even when it appears on several rows.
            var defNames = new Dictionary<string, bool>();
            foreach (var def in defs)
            {
                if (!defNames.ContainsKey(def.DefName))
                {
                    defNames[def.DefName] = true;
                    // Passes the query narrowed to this name, so every later step sees only that
                    // definition's rows.
                    AddDefData(sdFact, dbReader, defs.Where(p => p.DefName == def.DefName));
                }
            }
        }

        private void AddDefData(SdFactCache sdFact, IDbReader dbReader, IQueryable<SyvenorDefStatus> defs)
        {
            if (!defs.Any())
                return;
            // Every row in defs has the same DefName, so the first row supplies the name for the
            // tables and sentence.
            var defName = defs.FirstOrDefault()?.DefName;
            // The status is taken from TestDefs and is not recomputed after the two informational
            // tables are attached, so the tables never change it.
            var sdFactCheck = TestDefs(defs);
            var dbTable = CreateProductsTable(dbReader, defs, defName);
            var newSdFactCheck = new SdFactCheckCache(Enums.Status.Information, "Product Information");
            newSdFactCheck.DbTableJson = dbTable.ToJsonString();
            sdFactCheck.SdFactChecks.Add(newSdFactCheck);

            dbTable = CreateDirsTable(dbReader, defs, defName);
            newSdFactCheck = new SdFactCheckCache(Enums.Status.Information, "Directory Information");
            newSdFactCheck.DbTableJson = dbTable.ToJsonString();
            sdFactCheck.SdFactChecks.Add(newSdFactCheck);
            sdFactCheck.Fact = CreateDefFactStr(defName, sdFactCheck.Status);
            sdFact.SdFactChecks.Add(sdFactCheck);
        }

        private static SdFactCheckCache TestDefs(IQueryable<SyvenorDefStatus> defs)
        {
            var sdFactCheck = new SdFactCheckCache();
            // Counts rows, not distinct directories.
            var useCnt = defs.Count();
            // The limit is read from the first row only.
            var maxCnt = GetMaxCntAllowed(defs);
            // One row always passes. With more rows, a limit of 1 fails; otherwise the count must
            // not exceed the limit, so 2 or 3 rows with a limit of 3 pass, while 4 fail.
            if (useCnt == 1)
            {
                sdFactCheck.SdFactChecks.Add(new SdFactCheckCache(Enums.Status.Ok, "The products are using the same directory"));
            }
            else if (maxCnt == 1)
            {
                sdFactCheck.SdFactChecks.Add(new SdFactCheckCache(Enums.Status.Error, "The products are not using the same directory"));
            }
            else if (useCnt > maxCnt)
            {
                sdFactCheck.SdFactChecks.Add(new SdFactCheckCache(Enums.Status.Error, $"The products are using {useCnt} directories but a maximum of {maxCnt} directories are allowed for the definition."));
            }
            else
            {
                sdFactCheck.SdFactChecks.Add(new SdFactCheckCache(Enums.Status.Ok, $"The products are using {useCnt} directories with a maximum of {maxCnt} directories allowed."));
            }
            var dirNames = new List<string>();
            foreach (var def in defs)
            {
                // Each directory is judged once, even if several rows name it.
                if (dirNames.Contains(def.DirName))
                    continue;
                dirNames.Add(def.DirName);
                // A directory whose type is CurDefs passes; any other type fails only when the
                // first row of the directory allows just one definition.
                if (def.DefType == "CurDefs")
                {
                    sdFactCheck.SdFactChecks.Add(new SdFactCheckCache(Enums.Status.Ok, "Directory " + def.DirName + " is the latest"));
                }
                else
                {
                    if (def.MaxDefsAllowed == 1)
                        sdFactCheck.SdFactChecks.Add(new SdFactCheckCache(Enums.Status.Error, "Directory " + def.DirName + " is not the latest"));
                    else
                        sdFactCheck.SdFactChecks.Add(new SdFactCheckCache(Enums.Status.Ok, "Directory " + def.DirName + " is not the latest, but multiple directories are allowed"));
                }

                sdFactCheck.SdFactChecks.Add(
                    def.IsGrdHashesCorrect ? new SdFactCheckCache(Enums.Status.Ok, "Directory " + def.DirName + " does not have corrupted files") : new SdFactCheckCache(Enums.Status.Error, "Directory " + def.DirName + " has corrupted files"));
                sdFactCheck.SdFactChecks.Add(
                    def.IsRequiredFilesPresent ? new SdFactCheckCache(Enums.Status.Ok, "Directory " + def.DirName + " has the required files") : new SdFactCheckCache(Enums.Status.Error, "Directory " + def.DirName + " is missing required files"));
            }
            var isErrors = sdFactCheck.SdFactChecks.Any(p => p.Status == Enums.Status.Error);
            // Any Error among the children, whether from the count test or a directory test, makes
            // this whole definition an Error.
            sdFactCheck.Status = isErrors ? Enums.Status.Error : Enums.Status.Ok;
            return sdFactCheck;
        }

        private static int GetMaxCntAllowed(IQueryable<SyvenorDefStatus> defs)
        {
            foreach (var def in defs)
            {
                // Returns the first row's limit; the loop never reaches a second row.
                return def.MaxDefsAllowed;
            }
            // With no rows, the limit defaults to 1.
            return 1;
        }

        private DbTable CreateProductsTable(IDbReader dbReader, IQueryable<SyvenorDefStatus> defs, string defName)
        {
            var dbColumns = new List<DbColumn>();
            dbColumns.Add(new DbColumn("Product", typeof(string)));
            dbColumns.Add(new DbColumn("Dir Name", typeof(string)));
            dbColumns.Add(new DbColumn("Type", typeof(string)));
            dbColumns.Add(new DbColumn("Usages", typeof(string)));

            using (var outputDataTable = dbColumns.CreateDataTable("DefProduct for " + defName))
            {
                // Several status rows can share a SyvenorDefId; each id's products are listed
                // once.
                var defIds = new List<string>();
                foreach (var def in defs)
                {
                    if (defIds.Contains(def.SyvenorDefId))
                        continue;
                    defIds.Add(def.SyvenorDefId);
                    var defProducts = dbReader.All<SyvenorDefProduct>().Filter("SyvenorDefId == $0", def.SyvenorDefId).OrderBy(p => p.Product);
                    foreach (var defProduct in defProducts)
                    {
                        // Compares the product's two usage values and shows only whether they
                        // match.
                        var defUsageStr = defProduct.IsUsage1AndUsage2Equal ? "Same" : "Different";
                        outputDataTable.AddRow(defProduct.Product, def.DirName, def.DefType, defUsageStr);
                    }
                }
                var view = outputDataTable.DefaultView;
                // Sorting through the view yields a copy ordered by product across all
                // directories, while rows were added per definition id.
                view.Sort = "Product asc";
                var sortedDataTable = view.ToTable();
                var newDbTable = DbTable.Create(sortedDataTable);
                // The sorted copy is disposed here because DbTable.Create has already built the
                // returned table; the unsorted table is disposed by the using block.
                sortedDataTable.Dispose();
                return newDbTable;
            }
        }

        private DbTable CreateDirsTable(IDbReader dbReader, IQueryable<SyvenorDefStatus> defs, string defName)
        {
            var dbColumns = new List<DbColumn>();
            dbColumns.Add(new DbColumn("Name", typeof(string)));
            dbColumns.Add(new DbColumn("Type", typeof(string)));
            dbColumns.Add(new DbColumn("Present", typeof(string)));
            dbColumns.Add(new DbColumn("Products", typeof(string)));
            dbColumns.Add(new DbColumn("Files", typeof(string)));
            dbColumns.Add(new DbColumn("Hashes", typeof(string)));

            using (var outputDataTable = dbColumns.CreateDataTable("DefDirectory for " + defName))
            {
                var defIds = new List<string>();
                foreach (var def in defs)
                {
                    // One row per SyvenorDefId, so duplicate status rows do not repeat a
                    // directory.
                    if (defIds.Contains(def.SyvenorDefId))
                        continue;
                    defIds.Add(def.SyvenorDefId);
                    // Each flag is shown as a word pair, e.g. a false IsGrdHashesCorrect becomes
                    // 'Some Corrupted'.
                    var present = def.IsDirPresent ? "Yes" : "No";
                    var products = def.IsAllProductsUsingDef ? "All Using" : "Some Using";
                    var files = def.IsRequiredFilesPresent ? "All Present" : "Some Missing";
                    var hashes = def.IsGrdHashesCorrect ? "All Valid" : "Some Corrupted";
                    outputDataTable.AddRow(def.DirName, def.DefType, present, products, files, hashes);
                }
                var view = outputDataTable.DefaultView;
                // Rows are ordered by directory name, giving a stable order whatever order the
                // rows were stored in.
                view.Sort = "Name asc";
                var sortedDataTable = view.ToTable();
                var newDbTable = DbTable.Create(sortedDataTable);
                sortedDataTable.Dispose();
                return newDbTable;
            }
        }

        private string CreateDefFactStr(string defName, Enums.Status status)
        {
            switch (status)
            {
                case Enums.Status.Ok:
                    return "Definition '" + defName + "' has no errors";
                default:
                    // Both ErrorNoData and Error read as errors; any other non-Ok status falls
                    // through to the undetermined sentence.
                    if (status == Enums.Status.ErrorNoData || status == Enums.Status.Error)
                        return "Definition '" + defName + "' has errors";
                    break;
            }
            return $"Unable to determine the status of definition '{defName}'";
        }
    }
}
