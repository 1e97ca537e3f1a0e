/*
 * Registers directory and registry-key map entries for the agent from the registry path expansion
 * map. Add locates that key through GetPathExpansionMap, collects its string values, and resolves
 * them with MapIdsSea.ResolveIds. It enqueues each result as a SepAgent.Dir entry tagged with
 * Source, then adds the SharedDefs key and a swidtag directory derived from BASEDIR. When the
 * caller reports IsNtrInstalled, it also adds Wss entries built from BASEDIR and NTRDefsDir. Each
 * step depends on the earlier ones, so a missing key or value stops the chain at that point.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Diag.Collect.Products.Win.Sea;
using Diag.Collect.Products.Win.Wss;
using Diag.Collect.Win.Api.Registry;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using static Diag.ProductName;
using Diag.Reports.Wss;

namespace Diag.Collect.Products.Win.Sep.Agent
{
    internal class MapIdsSepAgent
    {
        /// <summary>
        /// Tags every enqueued entry with its origin, ProdsWin.MapIdsSepAgent.
        /// </summary>
        private const string Source = "ProdsWin" + "." + nameof(MapIdsSepAgent);

        /// <summary>
        /// Full map keys in the form Add builds from the SepAgent prefix and a resolved name;
        /// EpAgent.InitBeforeScan looks up BASEDIR.
        /// </summary>
        internal const string BASEDIR = "SepAgent.Dir.BASEDIR";
        internal const string DEFINITIONSROOT = "SepAgent.Dir.DEFINITIONSROOT";
        internal const string INSTALLDIR32 = "SepAgent.Dir.INSTALLDIR32";
        internal const string INSTALLDIR64 = "SepAgent.Dir.INSTALLDIR64";
        internal const string NTRDefsDir = "SepAgent.Dir.NTRDefsDir";
        internal const string SEPCONFIGDIR = "SepAgent.Dir.SEPCONFIGDIR";
        internal const string SEPDRIVERDIR = "SepAgent.Dir.SEPDRIVERDIR";
        internal const string SEPLOGDIR = "SepAgent.Dir.SEPLOGDIR";
        internal const string SEPSTATEDIR = "SepAgent.Dir.SEPSTATEDIR";

        internal static void Add(UserData userData, bool isNtrInstalled)
        {
            Dictionary<string, string> keyValues = new Dictionary<string, string>();

            try
            {
                Dictionary<string, string> idValues = new Dictionary<string, string>();

                string keyPath = GetPathExpansionMap();
                // Without a path expansion map nothing is enqueued, not even the SharedDefs entry.
                if (keyPath.IsNullOrEmpty())
                {
                    return;
                }

                using (RegKey sdKey = RegKey.Open(OsRedirection.LocalMachine_32, keyPath))
                {
                    // A null key also ends the method before anything is enqueued.
                    if (sdKey == null)
                    {
                        return;
                    }

                    IEnumerable<RegValue> regValues = sdKey.GetValues();
                    foreach (RegValue regValue in regValues)
                    {
                        // Only string values are kept; values of any other kind are skipped.
                        if (regValue.Kind == RegValueKind.String)
                        {
                            idValues[regValue.Name] = regValue.StringValue;
                        }
                    }
                }

                // The raw registry values pass through MapIdsSea.ResolveIds, and the resolved
                // names and values are what get enqueued.
                keyValues = MapIdsSea.ResolveIds(idValues);

                foreach (KeyValuePair<string, string> k in keyValues)
                {
                    // Names get a prefix, so a resolved BASEDIR becomes SepAgent.Dir.BASEDIR,
                    // matching the BASEDIR constant.
                    userData.DbConfig.Enqueue(new SdMapCache(ProductShortName.SepAgent + ".Dir." + k.Key, k.Value, Source));
                }

                string sharedDefsKey = GetSharedDefsRegKey();
                // Enqueued even when GetSharedDefsRegKey returns an empty string.
                userData.DbConfig.Enqueue(new SdMapCache(ProductShortName.SepAgent + ".RegKey." + "SharedDefs", sharedDefsKey, Source));

                if (keyValues.TryGetValue("BASEDIR", out string basedir) == false)
                {
                    return;
                }

                // Save SWID tag product registry file full path
                string baseProdSetFile = Path.GetDirectoryName(basedir);
                // GetDirectoryName takes the parent of BASEDIR, so a base directory of C:\A\B
                // yields C:\A.
                userData.DbConfig.Enqueue(new SdMapCache(ProductShortName.SepAgent + ".Dir." + "swidtag", baseProdSetFile, Source));

                // The Wss entries need both the caller's IsNtrInstalled result and a resolved
                // NTRDefsDir; if either is missing, only the entries above remain.
                if (isNtrInstalled == false) return;

                if (keyValues.TryGetValue("NTRDefsDir", out string ntrDefsDir) == false) return;

                // Save Product Web And Cloud Access driver file full paths
                var mapIds = new MapIdsWssInfo
                {
                    BaseView = EpAgent.WssBaseView,
                    ProgramFiles = basedir,
                    ProgramData = Names.ProgramData,
                    WssadExeFile = Path.Combine(ntrDefsDir, "wssad.exe"),
                    ProductShortName = ProductShortName.SepAgent
                };

                WssLib.Add(userData.DbConfig, mapIds, Source);
            }
            catch (Exception ex)
            {
                // Entries enqueued before a failure stay queued; the exception is only logged.
                LogFile.Current.Write(ex);
            }
        }

        /// <summary>
        /// Returns the fixed CurrentVersion path when that key exists in the 32-bit view, otherwise
        /// a path built from the main key's silo value. A silo value of S gives the main key, then
        /// S, then Common Client\PathExpansionMap. An empty string means neither was found.
        /// </summary>
        internal static string GetPathExpansionMap()
        {
            string keyPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Alvovio\Alvovio Endpoint Protection\CurrentVersion\Common Client\PathExpansionMap";
            if (RegKeyStatic.IsKeyPresent(keyPath, OsRedirection.LocalMachine_32))
            {
                return keyPath;
            }

            string mainKeyPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Alvovio\Alvovio Endpoint Protection";
            if (RegKeyStatic.TryGetValue(mainKeyPath, "silo", OsRedirection.LocalMachine_32, out RegValue regValue))
            {
                return mainKeyPath + @"\" + regValue.StringValue + @"\Common Client\PathExpansionMap";
            }

            return string.Empty;
        }

        /// <summary>
        /// Uses the same lookup order as GetPathExpansionMap, but the path ends in SharedDefs.
        /// </summary>
        internal static string GetSharedDefsRegKey()
        {
            string keyPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Alvovio\Alvovio Endpoint Protection\CurrentVersion\SharedDefs";
            if (RegKeyStatic.IsKeyPresent(keyPath, OsRedirection.LocalMachine_32))
            {
                return keyPath;
            }

            string mainKeyPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Alvovio\Alvovio Endpoint Protection";
            if (RegKeyStatic.TryGetValue(mainKeyPath, "silo", OsRedirection.LocalMachine_32, out RegValue regValue))
            {
                return mainKeyPath + @"\" + regValue.StringValue + @"\SharedDefs";
            }

            return string.Empty;
        }
    }
}
