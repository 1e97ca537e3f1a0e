/*
 * Describes the WSS cloud product: the writers and reports it loads, map entries added at most
 * once per instance, and the logging state kept for it. Its logging state follows the agent's
 * pattern. InitForSelect, LogSilent and LogEnableDisable replace the state with a fresh default or
 * with null, LogUi replaces it only on OK, and GetLogProduct turns it into LoggingActions. Unlike
 * the agent, no ETW trace is attached to the state.
 */
using Diag;
using Diag.Database.Models.DalreLin;
using Diag.Script;
using Diag.Ui.Dialogs;
using Diag.Collect.LogProd;
using Diag.Collect.Products.Win.Wss.Cloud.LogUi;

namespace Diag.Collect.Products.Win.Wss.Cloud
{
    internal class WssCloud : Diag.Product
    {
        /// <summary>
        /// Set only after WssLib.Add returns, so a call that throws leaves the flag false and a
        /// later call tries again.
        /// </summary>
        private bool _hasInitDbEntriesRun;
        private WssCloudUiState _wssCloudUiState;
        
        // WssCloudComponent
        internal static string ShortName => ProductName.ProductShortName.WssCloud.ToString();
        // WssCloudComponent
        internal static string BaseView => "Applications\\Web Security Service";

        /// <summary>
        /// Init is asked to run after customization, so a guard keeps map entries from being added
        /// twice.
        /// </summary>
        public override bool HasLoggingUi => true;
        public override bool IsInitDbEntriesAfterCustomize => true;

        public override LoadDbWriters InstalledDbWrites => new LoadDbWriters("ProdsWin","Diag.Collect.Products.Win.Wss.Cloud.Collection.xaml");
        /// <summary>
        /// Uses the same collection XAML as InstalledDbWrites, so the same writers load whether or
        /// not the product is installed.
        /// </summary>
        public override LoadDbWriters NotInstalledDbWrites => new LoadDbWriters("ProdsWin", "Diag.Collect.Products.Win.Wss.Cloud.Collection.xaml");
        public override LoadDbWriters InstalledReports => new LoadDbWriters("ProdsWin","Diag.Collect.Products.Win.Wss.Cloud.ReportsInstalled.xaml");

        public WssCloud(SdProduct sdProduct) : base(sdProduct)
        {
        }

        public override void InitDbEntries(UserData userData)
        {
            // Runs at most once for each instance.
            if (_hasInitDbEntriesRun) return;

            // There is no try/catch here, unlike the agent and blade products, so a failure in
            // MapInfo.Create or WssLib.Add reaches the caller.
            var mapInfo = MapInfo.Create();
            WssLib.Add(userData.DbConfig, mapInfo, "ProdsWin.WssCloud");
            _hasInitDbEntriesRun = true;
        }

        public override void InitForSelect(UserData userData)
        {
            // Selecting the product enables network logging by default.
            _wssCloudUiState = new WssCloudUiState().InitForUi(SdProduct.ProductTitle, SdProduct.ProductShortName.ToString());
            // The flag follows whatever the new default state reports.
            IsLoggingEnabled = _wssCloudUiState.IsLoggingEnabled;
        }

        public override void LogSilent(UserData userData)
        {
            // Silent runs get the same default state as selection, which gives GetLogProduct a
            // non-null state when isSilent is true.
            _wssCloudUiState = new WssCloudUiState().InitForUi(SdProduct.ProductTitle, SdProduct.ProductShortName.ToString());
            IsLoggingEnabled = _wssCloudUiState.IsLoggingEnabled;
        }

        public override void LogEnableDisable(UserData userData)
        {
            // Toggle: when enabled, the state is dropped and the flag cleared; when disabled, a
            // new default replaces any settings chosen earlier in LogUi.
            if (IsLoggingEnabled)
            {
                _wssCloudUiState = null;
                IsLoggingEnabled = false;
            }
            else
            {
                _wssCloudUiState = new WssCloudUiState().InitForUi(SdProduct.ProductTitle, SdProduct.ProductShortName.ToString());
                // Set to true directly rather than read from the new state.
                IsLoggingEnabled = true;
            }
        }

        public override void LogUi(UserData userData)
        {
            // The dialog edits a clone, so pressing Cancel leaves the stored state unchanged.
            var wssCloudUiState = _wssCloudUiState == null ? new WssCloudUiState().InitForUi(SdProduct.ProductTitle, SdProduct.ProductShortName.ToString()) : _wssCloudUiState.Clone();

            // The dialog's view model receives the working copy, and after OK that same object
            // becomes the stored state.
            var dlg = new WssCloudUi { ViewModel = { WssCloudUiState = wssCloudUiState } };
            var result = dlg.ShowDialog() ?? false;
            // A closed or canceled dialog returns false or null; both keep the old state.
            if (!result) return;

            _wssCloudUiState = wssCloudUiState;
            IsLoggingEnabled = _wssCloudUiState.IsLoggingEnabled;
        }

        public override LogProduct GetLogProduct(UserData userData, bool isSilent)
        {
            // Silent runs without a logging state produce no log product here.
            if (isSilent && _wssCloudUiState == null) return null;
            // LoggingActions, not the agent's LogProdActions, builds the actions from this state.
            var loggingActions = new LoggingActions(SdProduct.ProductShortName, _wssCloudUiState);
            var actions = loggingActions.Create(userData);
            var logProduct = new LogProduct
            {
                Error = loggingActions.Error,
                ProductTitle = SdProduct.ProductTitle,
                ProductShortName = SdProduct.ProductShortNameStr,
                LogUi = _wssCloudUiState.LoggingUiAsStr,
                LogActions = actions
            };
            return logProduct;
        }
    }
}
