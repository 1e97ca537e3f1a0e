/*
 * Product object for an endpoint agent with logging and option dialogs, plus registry-driven
 * directory mapping. Esa keeps one SeaUiState, which InitForSelect, LogSilent, LogEnableDisable
 * and LogUi create or replace. GetLogProduct turns that state into logging actions and
 * dereferences it, so one of those calls must have set it first. The dump type and the RocksDb
 * flag are static, so every instance shares them, and they change only when the options dialog is
 * confirmed. MapIdsEsa reads the string values of the PathExpansionMap key, derives extra
 * directories, expands one %NAME% reference per value and queues each result as a cached map
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Diag.Collect;
using Diag.Collect.LogProd;
using Diag.Collect.Products.Win.Esa;
using Diag.Collect.Products.Win.Sea.LogUi;
using Diag.Collect.Products.Win.Sea.OptionsUi;
using Diag.Collect.Win.Api.Registry;
using Diag.Collect.Win.Detect;
using Diag.Database;
using Diag.Database.Models;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using Diag.Lib;
using static Diag.ProductName;
using Diag.Script;

namespace Diag.Collect.Products.Win.Esa
{
    public class Esa : Diag.Product
    {
        internal const string ProductTitle = "Endpoint Security Agent";
        internal static string ShortNameStr => ProductShortName.Esa.ToString();
        internal static ProductShortName ShortName => ProductShortName.Esa;

        /// <summary>
        /// Static and starting as mini dump, so every Esa instance shares the last choice confirmed
        /// in OptionUi.
        /// </summary>
        internal static bool IsMiniDmp { get; private set; } = true;
        internal static bool IsEdrRocksDbCollected { get; set; } = false;
        private SeaUiState _esaUiState;


        public override bool HasLoggingUi => true;
        public override bool HasOptionUi => true;

        public override LoadDbWriters InstalledDbWrites => new LoadDbWriters("ProdsWin", "Diag.Collect.Products.Win.Esa.EsaCollection.xaml");

        public override LoadDbWriters InstalledReports => new LoadDbWriters("ProdsWin", "Diag.Collect.Products.Win.Esa.EsaReportsInstalled.xaml");

        public Esa(SdProduct sdProduct) : base(sdProduct)
        {

        }

        public override void InitDbEntries(UserData userData)
        {
            try
            {
                var baseRegKey = DetectEasPlugin.GetBaseRegKey();
                MapIdsEsa.Add(userData, baseRegKey);
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
            }

            // Set even when mapping failed, because the exception is caught above.
            OptionState = OptionStateType.Default;
        }

        public override void InitForSelect(UserData userData)
        {
            // Unless one of these two products is installed, it returns and leaves the logging
            // state and flag unchanged.
            if (!userData.DbProducts.IsInstalled(ProductShortName.SepEndpointWin) &&
                !userData.DbProducts.IsInstalled(ProductShortName.SepServerWin))
            {
                return;
            }

            _esaUiState = CreateSeaUiState(userData);
            IsLoggingEnabled = _esaUiState.IsLoggingEnabled;
            OptionState = OptionStateType.Default;
        }

        public override void LogSilent(UserData userData)
        {
            _esaUiState = CreateSeaUiState(userData);
            IsLoggingEnabled = _esaUiState.IsLoggingEnabled;
        }

        public override void LogEnableDisable(UserData userData)
        {
            // Disabling discards the state, so enabling again rebuilds the defaults instead of
            // restoring earlier edits.
            if (IsLoggingEnabled)
            {
                IsLoggingEnabled = false;
                _esaUiState = null;
                return;
            }

            _esaUiState = CreateSeaUiState(userData);
            IsLoggingEnabled = true;
        }

        public override void LogUi(UserData userData)
        {
            // When a state exists, the dialog edits a clone, so cancelling keeps the old state; on
            // OK that clone replaces it.
            var seaUiState = _esaUiState == null ? CreateSeaUiState(userData) : _esaUiState.Clone();
            var ui = new SeaLogUi() { ViewModel = { SeaUiState = seaUiState } };
            if (ui.ShowDialog() != true) return;
            _esaUiState = seaUiState;
            IsLoggingEnabled = _esaUiState.IsLoggingEnabled;
        }

        public override LogProduct GetLogProduct(UserData userData, bool isSilent)
        {
            // Both the actions and LoggingUiAsStr below read _esaUiState, which is null if logging
            // was disabled or never initialised.
            var loggingActions = new SeaLoggingActions(_esaUiState);
            var actions = loggingActions.Create(userData);

            return new LogProduct
            {
                Error = loggingActions.Error,
                ProductTitle = SdProduct.ProductTitle,
                ProductShortName = SdProduct.ProductShortName.ToString(),
                LogUi = _esaUiState.LoggingUiAsStr,
                LogActions = actions
            };
        }

        public override void OptionUi(UserData userData)
        {
            var ui = new SeaOptionsUi();

            ui.ViewModel.IsEdrRocksDbCollected = IsEdrRocksDbCollected;

            // The dialog always opens with exactly one dump option set, but only IsMiniDmp is read
            // back.
            if (IsMiniDmp)
            {
                ui.ViewModel.IsFullDmp = false;
                ui.ViewModel.IsMiniDmp = true;
            }
            else
            {
                ui.ViewModel.IsFullDmp = true;
                ui.ViewModel.IsMiniDmp = false;
            }

            // Options only change, and the state only becomes Set, when the dialog returns
            // true.
            if (ui.ShowDialog() != true) return;
            IsMiniDmp = ui.ViewModel.IsMiniDmp;
            IsEdrRocksDbCollected = ui.ViewModel.IsEdrRocksDbCollected;
            OptionState = OptionStateType.Set;
        }

        /// <summary>
        /// Each call builds a fresh state and attaches the default ETW trace for this machine.
        /// </summary>
        SeaUiState CreateSeaUiState(UserData userData)
        {
            var esaUiState = new SeaUiState().InitForUi(SdProduct.ProductTitle, SdProduct.ProductShortName.ToString(), userData);

            esaUiState.EtwTrace = SeaWpp.CreateDefaultEtwTrace(userData);
            return esaUiState;
        }
    }

    internal class MapIdsEsa
    {
        private const string Source = "ProdsWin.MapIdsEsa";

        internal const string AppData = "Esa.Dir.APPDATA";
        internal const string BaseDefinitions = "Esa.Dir.BaseDefinitions";
        internal const string BaseDir = "Esa.Dir.BASEDIR";
        internal const string InstallDir32 = "Esa.Dir.INSTALLDIR32";
        internal const string InstallDir64 = "Esa.Dir.INSTALLDIR64";
        internal const string BaseRegKey = "Esa.RegKey.Base";
        internal const string CCROOTx64 = "Esa.Dir.CCROOTx64";
        internal const string RocksDb = "Esa.Dir.RocksDbs";
        internal const string RocksDbLog = "Esa.Dir.RocksDbsLogger";
        internal const string SepSharedService = "Esa.Dir.SepSharedService";
        internal const string WssBladeDefsDir = "Esa.Dir.WssBladeDefsDir";

        internal static void Add(UserData userData, string baseRegKey)
        {
            try
            {
                // Keys are registry value names plus the derived names below; a later value with
                // the same key overwrites an earlier one.
                var keyValues = new Dictionary<string, string>();
                using (var key = RegKey.Open(OsRedirection.None, baseRegKey + @"\Common Client\PathExpansionMap"))
                {
                    // A missing key returns before any entry is queued, including the base
                    // registry key entry at the end.
                    if (key == null) return;
                    foreach (var val in key.GetValues())
                    {
                        // Only string values are mapped; other value kinds are skipped.
                        if (val.Kind != RegValueKind.String) continue;
                        keyValues[val.Name] = val.StringValue.Trim();
                        switch (val.Name)
                        {
                            // Derived paths keep any %NAME% reference: DEFINITIONSROOT "%ROOT%\X"
                            // gives BaseDefinitions "%ROOT%\X\Definitions", which is expanded
                            // later in ResolveIds.
                            case "DEFINITIONSROOT":
                                keyValues["BaseDefinitions"] = System.IO.Path.Combine(val.StringValue.Trim(), "Definitions");
                                break;
                            case "APPDATA":
                                keyValues["RocksDbs"] = System.IO.Path.Combine(val.StringValue.Trim(), "sef");
                                keyValues["RocksDbsLogger"] = System.IO.Path.Combine(val.StringValue.Trim(), @"sef\databases\logger");
                                keyValues["SepSharedService"] = System.IO.Path.Combine(val.StringValue.Trim(), @"sef\SepSharedService");
                                break;
                        }
                    }
                }
                // Every resolved name is queued as the map ID Esa.Dir.<name>.
                var mapIds = ResolveIds(keyValues);
                foreach (var kvp in mapIds)
                {
                    AddSdMapDir(userData, kvp.Key, kvp.Value);
                }

                // The WSS entries are queued only when the registry holds a value named
                // WssBladeDefsDir, and the data directory also needs APPDATA.
                if (mapIds.TryGetValue("WssBladeDefsDir", out var valueWssBladeDefDir))
                {
                    var valueWssad = System.IO.Path.Combine(valueWssBladeDefDir, @"wssad.exe");
                    userData.DbConfig.Enqueue(new SdMapCache("Wss.File.WssadExe", valueWssad, Source));
                    if (mapIds.TryGetValue("APPDATA", out var valueAppData))
                    {
                        var valueWssBlade = System.IO.Path.Combine(valueAppData, @"sef\plugins\wss_blade");
                        userData.DbConfig.Enqueue(new SdMapCache("Wss.Dir.ProgramData", valueWssBlade, Source));
                    }
                }

                // With the enums printed by name this key reads Esa.RegKey.Base, which matches the
                // BaseRegKey constant.
                userData.DbConfig.Enqueue(new SdMapCache($"{ProductShortName.Esa}.{SdMap.Enums.MapType.RegKey}.Base", baseRegKey, Source));
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
            }
        }

        /// <summary>
        /// References are looked up in the unresolved input dictionary, so the order in which
        /// values are resolved does not change the result.
        /// </summary>
        internal static Dictionary<string, string> ResolveIds(Dictionary<string, string> mapIds)
        {
            var resolvedIds = new Dictionary<string, string>();
            foreach (var kvmapId in mapIds)
            {
                if (!kvmapId.Value.Contains(@"%"))
                {
                    resolvedIds[kvmapId.Key] = kvmapId.Value;
                    continue;
                }

                var res = ResolvePath(mapIds, kvmapId.Value);
                resolvedIds[kvmapId.Key] = res;
            }
            return resolvedIds;
        }

        static void AddSdMapDir(UserData userData, string name, string valueStr)
        {
            userData.DbConfig.Enqueue(new SdMapCache($"{ProductShortName.Esa}.Dir.{name}", valueStr, Source));
        }

        /// <summary>
        /// Only the first %NAME% reference is replaced and any text before it is dropped; with ROOT
        /// "C:\Data", "%ROOT%\sef" becomes "C:\Data\sef", and a second reference stays as written.
        /// </summary>
        static string ResolvePath(Dictionary<string, string> paths, string path)
        {
            if (!path.Contains(@"%")) return path;
            var (_, s1) = path.BisectAt(@"%", false);
            var (s0, s2) = s1.BisectAt(@"%", false);
            var pathId = ResolveKey(paths, s0);
            return $"{pathId}{s2}";
        }

        /// <summary>
        /// Resolves a referenced value recursively until it has no % left.
        /// </summary>
        static string ResolveKey(Dictionary<string, string> paths, string key)
        {
            if (paths.TryGetValue(key, out var path))
            {
                if (!path.Contains(@"%")) return path;
                return ResolvePath(paths, path);
            }
            // A name missing from the map yields this fixed marker in place of the reference.
            return  @"UnresolvedEpAgentPath";
        }
    }
}
