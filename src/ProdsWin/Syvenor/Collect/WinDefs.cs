/*
 * Lists definition products found in the registry. WinDefs resolves its RegKey setting through the
 * SdMap path mapping and opens that key in the 64-bit view. Each string value of each direct
 * subkey becomes a DefProduct naming the subkey, the value name and the directory the value holds.
 * Errors are logged to the database, and whatever was gathered before the failure is returned.
 * WinDefVersionCheck is a VersionCheck that carries a name and an optional display name.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Diag.Collect.Lib;
using Diag.Collect.Products.Shared.Syvenor.Defs;
using Diag.Collect.Win.Api.Registry;
using Diag.Database.Models.Win;
using Diag.Lib;
using Diag.Script;

using Microsoft.Win32;

namespace Diag.Collect.Products.Win.Syvenor.Collect
{
    public class WinDefs : ProductDefs
    {
        /// <summary>
        /// This setting is passed through FromSdMap.GetMappedPath before the key is opened.
        /// </summary>
        public string RegKey { get; set; }
        
        #region IScript
        protected override List<DefProduct> GetSource2()
        {
            List<DefProduct> target = new List<DefProduct>();
            try
            {
                string regPath = FromSdMap.GetMappedPath(RegKey);

                using (RegKey regKey = Diag.Collect.Win.Api.Registry.RegKey.Open(OsRedirection.Bits64, regPath))
                {
                    // When Open returns null, the result is an empty list rather than an error.
                    if (regKey == null)
                    {
                        return target;
                    }

                    foreach (RegKey subKey in regKey.GetSubKeys())
                    {
                        foreach (RegValue value in subKey.GetValues(RegistryValueOptions.None))
                        {
                            // Values that are not strings are skipped. ProductDirName is the last
                            // path segment, so "C:\Defs\Prod1" gives "Prod1".
                            if (value.Kind == RegValueKind.String)
                            {
                                DefProduct defProduct = new DefProduct()
                                {
                                    Source = "Registry",
                                    SourceLocation = subKey.Path,
                                    DefName = subKey.KeyName.Trim(),
                                    ProductName = value.Name.Trim(),
                                    ProductDir = value.StringValue,
                                    ProductDirName = Path.GetFileName(value.StringValue)
                                };
                                target.Add(defProduct);
                            }
                        }
                        subKey.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogDatabase(this);
            }
            return target;
        }
        #endregion
    }

    public class WinDefVersionCheck : VersionCheck
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public WinDefVersionCheck() : base()
        {
        }

        /// <summary>
        /// displayName is null when it is omitted.
        /// </summary>
        public WinDefVersionCheck(string name, string displayName = null) : base()
        {
            Name = name;
            DisplayName = displayName;
        }
    }
}
