/*
 * Check reads DefDir.DefProducts, DefDir.DefFiles and DefinfoUsage.Usages, so both must be parsed
 * first. The results land in SyvenorDefStatus, which DefDir.Write enqueues. Errors is never
 * cleared, so calling Check again appends the same messages a second time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Diag.Database.Models.Syvenor;
using Directory = System.IO.Directory;
using Path = System.IO.Path;

namespace Diag.Collect.Products.Shared.Syvenor.Defs
{
    /// <summary>
    /// Runs the health checks on one definition folder; each failed check adds a message to Errors,
    /// and IsSyvenorDefOk is true only when Errors stays empty.
    /// </summary>
    internal class DefStatus
    {
        public DefDir DefDir { get; }
        public DefinfoUsage DefInfoUsage { get; }
        public SyvenorDefStatusCache SyvenorDefStatus { get; } = new SyvenorDefStatusCache();

        public DefStatus(DefDir defDir, DefinfoUsage defInfoUsage)
        {
            DefDir = defDir;
            DefInfoUsage = defInfoUsage;
            // MaxDefsAllowed is copied once here, so later changes to DefDir's settable value do
            // not reach the status.
            SyvenorDefStatus.MaxDefsAllowed = DefDir.MaxDefsAllowed;
        }

        /// <summary>
        /// IsSyvenorDefOk must stay after every check, because it is derived only from how many
        /// messages they left in Errors.
        /// </summary>
        public void Check()
        {
            SyvenorDefStatus.SyvenorDefId = DefDir.Id;
            SyvenorDefStatus.DefName = DefDir.DefName;
            SyvenorDefStatus.ProductShortNameStr = DefDir.ProductShortName.ToString();
            SyvenorDefStatus.DirName = DefDir.DirName;
            SyvenorDefStatus.DefType = DefDir.DefInfo?.Type;

            SyvenorDefStatus.IsDirPresent = IsDirPresent();
            SyvenorDefStatus.IsDefTypeCorrect = IsDefTypeCorrect();
            SyvenorDefStatus.IsAllProductsUsingDef = IsAllProductsUsingDef();
            SyvenorDefStatus.IsMatchedUsages = IsMatchedUsages();
            SyvenorDefStatus.IsGrdHashesCorrect = AreGrdHashesCorrect();
            SyvenorDefStatus.IsRequiredFilesPresent = AreRequiredFilesPresent();
            SyvenorDefStatus.IsSyvenorDefOk = SyvenorDefStatus.Errors.Count == 0; 
        }

        /// <summary>
        /// Any exception from the existence test is treated as the folder being absent.
        /// </summary>
        private bool IsDirPresent()
        {
            bool ok = false;
            try
            {
                ok = Directory.Exists(DefDir.Dir);
            }
            catch (Exception) {}
            
            if (!ok)
            {
                SyvenorDefStatus.Errors.Add("Directory does not exist: " + DefDir.Dir);
            }
            return ok;
        }

        private bool IsDefTypeCorrect()
        {
            bool ok = DefDir.DefInfo?.Type == "CurDefs";
            if (!ok)
            {
                SyvenorDefStatus.Errors.Add("The definfo.dat does not have a CurDefs entry");
            }
            return ok;
        }

        /// <summary>
        /// Groups usage.dat entries by product folder name and passes when at most one folder is
        /// named. For example, folder A with P1,P2 and folder B with P3 produces "Products using
        /// def A: P1,P2" and "Products using def B: P3". An empty folder name counts as a folder of
        /// its own.
        /// </summary>
        private bool IsAllProductsUsingDef()
        {
            Dictionary<string, List<string>> are = new Dictionary<string, List<string>>();

            foreach (DefProduct usage in DefInfoUsage.Usages)
            {
                if (are.TryGetValue(usage.ProductDirName, out List<string> products))
                {
                    products.Add(usage.ProductName);
                }
                else
                {
                    List<string> productNames = new List<string>();
                    productNames.Add(usage.ProductName);
                    are.Add(usage.ProductDirName, productNames);
                }
            }

            if (are.Count < 2)
            {
                return true;
            }

            foreach (KeyValuePair<string,List<string>> are2 in are)
            {
                SyvenorDefStatus.Errors.Add("Products using def " + are2.Key + ": " + are2.Value.ToDelimitedList(","));
            }

            return false;
            
        }

        /// <summary>
        /// A product row counts as unmatched unless both sources agreed on it. A product found in
        /// only one source, or a row added alongside an existing one, therefore fails this check.
        /// No rows at all passes.
        /// </summary>
        private bool IsMatchedUsages()
        {
            List<string> unMatchedUsages  = new List<string>();

            foreach (SyvenorDefProductCache defProduct in DefDir.DefProducts)
            {
                if (defProduct.IsUsage1AndUsage2Equal)
                {
                    continue;
                }

                unMatchedUsages.Add(defProduct.Product);
            }
            
            if (unMatchedUsages.Count == 0)
            {
                return true;
            }
            
            SyvenorDefStatus.Errors.Add("Products with unmatched Usages: " + unMatchedUsages.ToDelimitedList(","));
            
            return false;
        }

        /// <summary>
        /// Only grd-listed files are checked. NotEqual, ExceptionDuringHashing or a missing status
        /// each add one error naming the file.
        /// </summary>
        private bool AreGrdHashesCorrect()
        {
            int issues = 0;
            foreach (KeyValuePair<string, SyvenorDefFileCache> syvenorFile in DefDir.DefFiles)
            {
                SyvenorDefFileCache file = syvenorFile.Value;
                if (file.IsInGrd == false)
                {
                    continue;
                }

                if (file.FileHashStatus == "Equal")
                {
                    continue;
                }

                SyvenorDefStatus.Errors.Add(file.Filename + " hash status is not 'Equal', it is " + file.FileHashStatus);
                issues++;
            }

            return issues == 0;
        }

        /// <summary>
        /// Records built by DefDir for files in the folder always have IsInDir set. A required
        /// record fails here only if it was created with IsInDir false.
        /// </summary>
        private bool AreRequiredFilesPresent()
        {
            int issues = 0;

            foreach (KeyValuePair<string, SyvenorDefFileCache> syvenorFile in DefDir.DefFiles)
            {
                SyvenorDefFileCache file = syvenorFile.Value;
                if (!file.IsRequired)
                {
                    continue;
                }

                if (!file.IsInDir)
                {
                    SyvenorDefStatus.Errors.Add("Required file " + file.Filename + " is missing");
                    issues++;
                }
            }

            return issues == 0;
        }
    }
}
