/*
 * Reads the agent's path expansion map from the string values under baseRegKey\Common
 * Client\PathExpansionMap and derives a few extra directories from it. It expands %NAME%
 * references against the same set of names and queues each result as an SdMapCache entry named
 * "Sea.Dir.<name>" in userData.DbConfig. When WssBladeDefsDir is present, it also queues Wss file
 * and directory entries, and finally the base key itself. If the key cannot be opened, the method
 * returns before queuing anything, including the base key entry. Exceptions are logged, not
 * thrown.
 */
using System;
using System.Collections.Generic;
using Diag.Collect.Win.Api.Registry;
using Diag.Database;
using Diag.Database.Models.Win;
using Diag.Lib;
using static Diag.ProductName;
using Diag.Database.Models.DalreLin;
using Microsoft.Win32;

namespace Diag.Collect.Products.Win.Sea
{
    internal class MapIdsSea
    {
        private const string Source = @"ProdsWin.MapIdsSea";
        /// <summary>
        /// These ids are the names the queued entries are read back under; for example, the
        /// registry value APPDATA becomes "Sea.Dir.APPDATA".
        /// </summary>
        internal const string AppData = @"Sea.Dir.APPDATA";
        internal const string BaseDefinitions = @"Sea.Dir.BaseDefinitions";
        internal const string BaseDir = @"Sea.Dir.BASEDIR";
        internal const string BaseRegKey = @"Sea.RegKey.Base";
        internal const string CCROOTx64 = @"Sea.Dir.CCROOTx64";
        internal const string RocksDb = @"Sea.Dir.RocksDbs";
        internal const string RocksDbLog = @"Sea.Dir.RocksDbsLogger";
        internal const string WssBladeDefsDir = @"Sea.Dir.WssBladeDefsDir";

        internal static void Add(UserData userData, string baseRegKey)
        {
            try
            {
                var mapIds = new Dictionary<string, string>();
                using (var regKey = RegKey.Open(OsRedirection.None, baseRegKey + @"\Common Client\PathExpansionMap"))
                {
                    if (regKey == null)
                    {
                        return;
                    }

                    var regValues = regKey.GetValues();
                    foreach (var regValue in regValues)
                    {
                        // Only plain string values are taken; other kinds, including expandable
                        // strings, are skipped.
                        if (regValue.Kind == RegValueKind.String)
                        {
                            // Derived names share the dictionary with registry names, so a real
                            // value named "BaseDefinitions" or "RocksDbs" read after its source
                            // value replaces the derived one.
                            mapIds[regValue.Name] = regValue.StringValue.Trim();
                            switch (regValue.Name)
                            {
                                case "DEFINITIONSROOT":
                                    // DEFINITIONSROOT "C:\Defs" gives BaseDefinitions
                                    // "C:\Defs\Definitions"; if the root still holds a %NAME%, the
                                    // derived path keeps it and is expanded below.
                                    mapIds["BaseDefinitions"] = System.IO.Path.Combine(regValue.StringValue.Trim(), "Definitions");
                                    break;
                                case "APPDATA":
                                    mapIds["RocksDbs"] = System.IO.Path.Combine(regValue.StringValue.Trim(), "sef");
                                    // APPDATA "D:\Data" gives RocksDbs "D:\Data\sef" and
                                    // RocksDbsLogger "D:\Data\sef\databases\logger".
                                    mapIds["RocksDbsLogger"] = System.IO.Path.Combine(regValue.StringValue.Trim(), "sef\\databases\\logger");
                                    break;
                            }
                        }
                    }
                }

                // Resolution waits until every value is read, so a reference can name any value,
                // whatever the order it was read in.
                var resolvedIds = ResolveIds(mapIds);
                foreach (var mapId in resolvedIds)
                {
                    AddSdMapDir(userData, mapId.Key, mapId.Value);
                }

                // This uses the resolved directory, so a %NAME% in the raw value has already been
                // expanded.
                if (resolvedIds.TryGetValue("WssBladeDefsDir", out var value))
                {
                    var filePath = System.IO.Path.Combine(value, "wssad.exe");
                    userData.DbConfig.Enqueue(new SdMapCache("Wss.File.WssadExe", filePath, Source));

                    // Wss.Dir.ProgramData is queued only when both WssBladeDefsDir and APPDATA
                    // exist.
                    if (resolvedIds.TryGetValue("APPDATA", out value))
                    {
                        var programData = System.IO.Path.Combine(value, @"sef\plugins\wss_blade");
                        userData.DbConfig.Enqueue(new SdMapCache("Wss.Dir.ProgramData", programData, Source));
                    }
                }

                userData.DbConfig.Enqueue(new SdMapCache($"{ProductShortName.Sea}.{Database.Models.DalreLin.SdMap.Enums.MapType.RegKeyKnown}.Base", baseRegKey, Source));
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
            }
        }

        /// <summary>
        /// Returns a new dictionary and leaves the input unchanged; values without "%" are copied
        /// as they are.
        /// </summary>
        internal static Dictionary<string, string> ResolveIds(Dictionary<string, string> mapIds)
        {
            var results = new Dictionary<string, string>();
            foreach (var mapId in mapIds)
            {
                if (!mapId.Value.Contains("%"))
                {
                    results[mapId.Key] = mapId.Value;
                    continue;
                }

                var resolvedPath = ResolvePath(mapIds, mapId.Value);
                results[mapId.Key] = resolvedPath;
            }

            return results;
        }

        private static void AddSdMapDir(UserData userData, string name, string valueStr)
        {
            userData.DbConfig.Enqueue(new SdMapCache($"{ProductShortName.Sea}.Dir.{name}", valueStr, Source));
        }

        /// <summary>
        /// The text before the first "%" is dropped, the name between the first two "%" is looked
        /// up, and the rest is appended; "%APPDATA%\sef" with APPDATA "D:\Data" gives
        /// "D:\Data\sef". Only the first reference is expanded in this call.
        /// </summary>
        private static string ResolvePath(Dictionary<string, string> paths, string path)
        {
            if (!path.Contains("%"))
            {
                return path;
            }

            var (id1, id2) = path.BisectAt("%", true).Item2.BisectAt("%", true);
            var path1 = ResolveKey(paths, id1);
            if (!id2.IsNullOrEmpty())
            {
                return path1 + id2;
            }

            return path1;
        }

        /// <summary>
        /// A value that still holds "%" is expanded recursively; a name not in the map yields the
        /// literal "UnresolvedEpAgentPath" as its expansion.
        /// </summary>
        private static string ResolveKey(Dictionary<string, string> paths, string key)
        {
            if (paths.TryGetValue(key, out var path))
            {
                if (!path.Contains("%"))
                {
                    return path;
                }

                // recurse
                return ResolvePath(paths, path);
            }

            return "UnresolvedEpAgentPath";
        }
    }
}
