/*
 * Registers database map entries for the Web Security product: the definitions base directory read
 * from the registry when the value exists, plus fixed entries for the view base path and the
 * finding short name.
 */
using System;
using Diag.Collect.Win.Api.Registry;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Microsoft.Win32;

namespace Diag.Collect.Products.Win.Wss.WebSecurity
{
    internal class MapIdsWssWebSecurity
    {
        private const string Source = "ProdsWin.MapIdsWssWebSecurity";
        internal const string DefsBaseDir = "WssBlade.Dir.DefsBase";

        /// <summary>
        /// Registry errors are logged and skipped, so the two fixed map entries are queued
        /// regardless.
        /// </summary>
        internal static void Add(UserData userData, string baseRegKey)
        {
            // Find definitions directory
            try
            {
                // Opened read-only with Win32 redirection; a null key or a missing value leaves
                // the definitions entry out.
                using (RegKey regKey = RegKey.Open(Diag.Database.Models.Win.OsRedirection.Win32, $"{baseRegKey}\\Common Client\\PathExpansionMap", isWritable: false))
                {
                    if (regKey != null)
                    {
                        RegValue defs = regKey.GetValue("WssBladeDefsDir", RegistryValueOptions.None);
                        if (defs != null)
                        {
                            // The parent directory of the stored path is mapped; for example, a
                            // value of C:\Defs\Current maps to C:\Defs.
                            string defsDir = System.IO.Path.GetDirectoryName(defs.StringValue);
                            userData.DbConfig.Enqueue(new SdMapCache(DefsBaseDir, defsDir, Source));
                        }
                    }
                }
            }
            catch(Exception e)
            {
                LogFile.Current.Write(e);
            }
            
            // This is the key that CreateWssTraceView combines with Files\Product Logging.
            userData.DbConfig.Enqueue(new SdMapCache("Wss.View.BaseView", "Applications\\Web Security\\Other Data", Source));
            userData.DbConfig.Enqueue(new SdMapCache("Wss.Info.ShortName", ProductName.ProductShortName.WssWebSecurity.ToString(), Source));
        }
    }
}
