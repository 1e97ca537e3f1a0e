/*
 * Holds one product line from a usage source: where it was read and which product folder and
 * product name it names.
 */
using System;
using Diag.Database.Models.Syvenor;

namespace Diag.Collect.Products.Shared.Syvenor.Defs
{
    public class DefProduct
    {
        public string Source { get; set; }
        public string SourceLocation { get; set; }
        public string DefName { get; set; }
        public string ProductDir { get; set; }
        public string ProductDirName { get; set; }
        public string ProductName { get; set; }

        public override string ToString()
        {
            return $"Source: {Source}, SourceLocation: {SourceLocation}, ProductDir: {ProductDir}, ProductDirName: {ProductDirName}, ProductName: {ProductName}";
        }

        /// <summary>
        /// Matches a cached product row when the folder paths are equal ignoring case and the def
        /// name and product name are exactly equal. DefDir uses this to merge a second-source usage
        /// into a first-source row.
        /// </summary>
        public bool IsTheSame(SyvenorDefProductCache syvenorDefProduct)
        {
            bool sameDir = ProductDir.Equals(syvenorDefProduct.Dir, StringComparison.OrdinalIgnoreCase);
            bool sameDefName = DefName == syvenorDefProduct.DefName;
            bool sameProductName = ProductName == syvenorDefProduct.Product;

            return sameDir && sameDefName && sameProductName;
        }
    }
}
