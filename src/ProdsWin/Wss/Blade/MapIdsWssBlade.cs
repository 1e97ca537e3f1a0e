/*
 * Queues path-map entries for the WSS blade into the user's database config. The defs base
 * directory comes from the registry and is queued only if both the key and the value exist. The
 * view and short-name entries are queued in every case, even after a registry error.
 */
using System;
using System.IO;
using Diag.Collect.Win.Api.Registry;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using Microsoft.Win32;
using static Diag.ProductName;

namespace Diag.Collect.Products.Win.Wss.Blade
{
    class MapIdsWssBlade
    {
        private const string Source = "ProdsWin.MapIdsWssBlade";
        // Agent
        // WssSharedComponent
        internal const string DefsBaseDir = "WssBlade.Dir.DefsBase";

        // WssBladeComponent
        internal static void Add(UserData userData, string baseRegKey)
        {
            try
            {
                // Reads the path expansion map beneath the caller's base key, in the 64-bit
                // registry view.
                using (var regKey = RegKey.Open(OsRedirection.Key64, baseRegKey + "\\Common Client\\PathExpansionMap"))
                {
                    if (regKey != null)
                    {
                        var value = regKey.GetValue("WssBladeDefsDir", RegistryValueOptions.None);
                        if (value != null)
                        {
                            // The stored value is treated as a file path and cut to its parent, so
                            // "C:\Defs\latest" gives an entry of "C:\Defs".
                            var defsPath = Path.GetDirectoryName(value.StringValue);
                            userData.DbConfig.Enqueue( new SdMapCache(DefsBaseDir, defsPath, Source));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A failure is only logged, so the two fixed entries below are still queued.
                LogFile.Current.Write(e);
            }

            // WssBladeLogsComponent
            userData.DbConfig.Enqueue(new SdMapCache("Wss.View.BaseView", "Applications\\Cloud SWG\\Other Data", Source));

            // Not: WssSharedComponent
            // ReSharper disable once StringLiteralTypo
            userData.DbConfig.Enqueue(new SdMapCache("Wss.Info.ShortName", ProductShortName.WssBlade.ToString(),
                Source));
        }
    }
}
