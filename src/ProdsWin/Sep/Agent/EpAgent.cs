/*
 * Plugs the endpoint agent into the collection framework as a Diag.Product. It hides related
 * products when IsNtrInstalled finds its registry key, registers path map entries, prepares an
 * agent config before a scan, and drives the logging dialog. Logging choices live in
 * _epAgentUiState: LogEnableDisable toggles it between null and defaults, LogUi edits a copy and
 * commits it only on OK, and GetLogProduct turns it into log actions. InitForSelect and
 * InitBeforeScan share one completion flag, so once preparation finishes, later calls return at
 * once. The constructor publishes the instance through the static Current.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;
using System.Windows;
using Diag.Collect.LogProd;
using Diag.Collect.Products.Win.Sep.Agent.Config;
using Diag.Collect.Products.Win.Sep.Agent.LogUi;
using Diag.Collect.Win.Api.Registry;
using Diag.Database;
using Diag.Database.Models.Sep;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using static Diag.ProductName;
using Diag.Reports.Wss;
using Diag.Script;
using static Diag.SdOs;

namespace Diag.Collect.Products.Win.Sep.Agent
{
    public class EpAgent : Diag.Product
    {
        /// <summary>
        /// Set once InitBeforeScan has finished or has found no base directory, so repeated calls
        /// do nothing.
        /// </summary>
        private bool _isInitBeforeScan;
        /// <summary>
        /// Logging settings chosen for this product; null means none are stored, and
        /// LogEnableDisable clears it when logging is turned off.
        /// </summary>
        private EpAgentUiState _epAgentUiState;

        internal static string ShortNameStr => ProductShortName.SepAgent.ToString();
        internal static ProductShortName ShortName => ProductShortName.SepAgent;

        /// <summary>
        /// View path under which this product's data appears; WssBaseView, MapIdsSepAgent and the
        /// trace session view in DebugUiState extend it.
        /// </summary>
        internal static string BaseView => $@"Applications\Endpoint Protection\Agent";
        internal static string WssBaseView => $@"{BaseView}\Web and Cloud Access Protection";

        public override bool HasLoggingUi => true;

        public override LoadDbWriters InstalledDbWrites => new LoadDbWriters("ProdsWin", "Diag.Collect.Products.Win.Sep.Agent.Scripts.Collection.xaml");
        public override LoadDbWriters InstalledReports => new LoadDbWriters("ProdsWin", "Diag.Collect.Products.Win.Sep.Agent.Scripts.ReportsInstalled.xaml");

        /// <summary>
        /// Holds the most recently constructed instance, because each constructor call replaces it.
        /// </summary>
        internal static EpAgent Current { get; private set; }

        public EpAgent(SdProduct sdProduct) : base(sdProduct)
        {
            Current = this;
        }

        public override void DisableProducts(UserData userData, List<Diag.Product> products)
        {
            // Nothing is hidden unless this product is installed and IsNtrInstalled reports true;
            // any exception is written to the log and not passed on.
            if (!SdProduct.IsInstalled) { return; }

            try
            {
                if (IsNtrInstalled() == false) return;

                // Short names of the products hidden from display when the agent's certificates
                // key is present.
                List<string> productIdsStr = new List<string>
                {
                    ProductShortName.EdrAgent.ToString(),
                    ProductShortName.WscI.ToString(),
                    ProductShortName.WssAgent.ToString()
                };

                DoNotDisplay(userData.DbConfig, productIdsStr, products);
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
            }
        }

        public override void InitForSelect(UserData userData)
        {
            InitBeforeScan(userData);
        }

        public override void InitBeforeScan(UserData userData)
        {
            if (_isInitBeforeScan) return;

            string sepRootIni = "isolate.ini";
            // BASEDIR is the same key string that MapIdsSepAgent.Add builds for the resolved
            // BASEDIR entry.
            string baseDir = userData.SdMaps.Find(MapIdsSepAgent.BASEDIR);
            // Without a base directory mapping there is nothing to copy, so the step is marked
            // done and is not retried.
            if (baseDir.IsNullOrEmpty())
            {
                _isInitBeforeScan = true;
                return;
            }

            string src = Path.Combine(baseDir, sepRootIni);
            string dest = Path.Combine(userData.ExecutionDir, sepRootIni);

            // The copy happens only when no file is there yet, because File.Copy without overwrite
            // throws if the destination exists.
            if (File.Exists(dest) == false) File.Copy(src, dest);

            // Writes the agent config for the installed dotted version and stores it in the shared
            // EpAgentConfig.Current for later steps to read.
            EpAgentConfig.Current.SepAgentConfig = new WriteConfig(userData).Write(SdProduct.VersionDotted);

            _isInitBeforeScan = true;
        }

        public override void InitDbEntries(UserData userData)
        {
            try
            {
                // The IsNtrInstalled result decides whether MapIdsSepAgent.Add also registers the
                // Wss entries under WssBaseView.
                MapIdsSepAgent.Add(userData, IsNtrInstalled());
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
            }
        }

        public override void LogEnableDisable(UserData userData)
        {
            // Acts as a toggle: when logging is on, the stored settings are dropped and logging is
            // turned off; otherwise default settings with the platform's default ETW trace are
            // stored and logging is turned on.
            if (IsLoggingEnabled)
            {
                _epAgentUiState = null;

                IsLoggingEnabled = false;
                return;
            }

            _epAgentUiState = new EpAgentUiState().InitForUi(SdProduct.ProductTitle, SdProduct.ProductShortName.ToString(), false, IsNtrInstalled());
            _epAgentUiState.EtwTrace = DebugUiState.CreateDefaultEtwTrace(userData.DbConfig.PlatformId);

            IsLoggingEnabled = true;
        }

        public override void LogUi(UserData userData)
        {
            EpAgentUiState epAgentUiState;
            // The dialog edits either a fresh default state or a clone of the stored one, so
            // cancelling leaves _epAgentUiState unchanged.
            if (_epAgentUiState == null)
            {
                epAgentUiState = new EpAgentUiState().InitForUi(SdProduct.ProductTitle, SdProduct.ProductShortName.ToString(), false, IsNtrInstalled());
                epAgentUiState.EtwTrace = DebugUiState.CreateDefaultEtwTrace(userData.DbConfig.PlatformId);
            }
            else
            {
                epAgentUiState = _epAgentUiState.Clone();
            }

            EpAgentUi epAgentUi = new EpAgentUi { ViewModel = { EpAgentUiState = epAgentUiState } };
            // Only a true result from ShowDialog commits the edited state; the enabled flag then
            // follows that state's IsLoggingEnabled.
            if (epAgentUi.ShowDialog() != true) return;

            _epAgentUiState = epAgentUiState;
            IsLoggingEnabled = _epAgentUiState.IsLoggingEnabled;
        }

        public override LogProduct GetLogProduct(UserData userData, bool isSilent)
        {
            // Silent runs get no log product, so no logging actions are built.
            if (isSilent) return null;

            // Relies on _epAgentUiState having been set by LogEnableDisable or an accepted LogUi.
            // The client type derived from the platform id and the stored settings together decide
            // which actions LoggingActions.Create returns.
            SepAgentConfig.Enums.ClientType clientType = WriteConfig.GetClientType(userData.DbConfig.PlatformId);
            LoggingActions loggingActions = new LoggingActions(_epAgentUiState, clientType);
            List<LogAction> logActions = loggingActions.Create(userData);
            return new LogProduct
            {
                Error = loggingActions.Error,
                ProductTitle = SdProduct.ProductTitle,
                ProductShortName = SdProduct.ProductShortName.ToString(),
                LogUi = _epAgentUiState.LoggingUiAsStr,
                LogActions = logActions
            };
        }

        /// <summary>
        /// Reports whether the certificates key exists in the 32-bit registry view; a failed lookup
        /// is logged and counts as not installed.
        /// </summary>
        internal static bool IsNtrInstalled()
        {
            try
            {
                string keyPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Alvovio\Alvovio Endpoint Protection\WSS Integration\Certificates";
                return Diag.Collect.Win.Api.Registry.RegKeyStatic.IsKeyPresent(keyPath, OsRedirection.LocalMachine_32);
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                return false;
            }
        }
    }
}
