/*
 * Describes the WSS Agent product to the collection host: which embedded XAML files supply its
 * installed database writers and reports, which related products to hide when the agent is
 * installed, how its map entries are added, and how its logging choices are kept. The logging
 * state lives in one field. InitForSelect, LogSilent, LogEnableDisable and LogUi each replace that
 * field and set IsLoggingEnabled in step with it. GetLogProduct then turns the stored state into
 * log actions for the run.
 */
using System.Collections.Generic;
using Diag.Script;
using Diag.Database.Models.DalreLin;
using Diag.Collect.LogProd;
using Diag.Collect.Win;
using Diag.Collect.Products.Win.Wss.Agent.LogUi;
using static Diag.ProductName;

namespace Diag.Collect.Products.Win.Wss.Agent
{
    // WssAgentComponent
    public class WssAgent : Diag.Product
    {
        /// <summary>
        /// Null while logging is toggled off; GetLogProduct and LogProdActions read it without a
        /// null check.
        /// </summary>
        private WssAgentUiState _wssAgentUiState;

        // WssAgentComponent
        internal static string ShortName => ProductShortName.WssAgent.ToString();
        // WssAgentComponent
        internal static string BaseView => "Applications\\WSS Agent";

        /// <summary>
        /// Marks the product as having a logging dialog, which LogUi below provides.
        /// </summary>
        public override bool HasLoggingUi => true;

        /// <summary>
        /// Only the installed writer and report sets are overridden here; WssCloud also overrides
        /// the not-installed writers.
        /// </summary>
        public override LoadDbWriters InstalledDbWrites => new LoadDbWriters("ProdsWin","Diag.Collect.Products.Win.Wss.Agent.Collection.xaml");
        public override LoadDbWriters InstalledReports => new LoadDbWriters("ProdsWin", "Diag.Collect.Products.Win.Wss.Agent.ReportsInstalled.xaml");

        public WssAgent(SdProduct sdProduct) : base(sdProduct)
        {
        }

        // WssAgentComponent
        public override void DisableProducts(UserData userData, List<Diag.Product> products)
        {
            // An agent that is not installed returns before any product is hidden.
            if (!SdProduct.IsInstalled) return;

            // WssAgentComponent
            var productNames = new List<string> { ProductShortName.WssCloud.ToString(),
                ProductShortName.WssBlade.ToString()
            };
            DoNotDisplay(userData.DbConfig, productNames, products);
        }

        public override void InitForSelect(UserData userData)
        {
            // A fresh state seeded with the product's title and short name replaces any earlier
            // one, so selecting the product again discards edits made in LogUi.
            _wssAgentUiState = new WssAgentUiState().InitForUi(SdProduct.ProductTitle, SdProduct.ProductShortName.ToString());
            // Every new state needs the default ETW trace for this view, because LogProdActions
            // uses it right away.
            _wssAgentUiState.EtwTrace = Wpp.CreateDefaultEtwTrace(BaseView);
            // The flag is read from the new default state rather than forced to true.
            IsLoggingEnabled = _wssAgentUiState.IsLoggingEnabled;
        }

        public override void InitDbEntries(UserData userData)
        {
            // Map failures are logged so product setup continues.
            try
            {
                // Unlike WssCloud, no guard keeps a second call from adding these map entries
                // again.
                var mapInfo = MapInfo.Create();
                WssLib.Add(userData.DbConfig, mapInfo, "ProdsWin.WssAgent");
            }
            catch (System.Exception e)
            {
                LogFile.Current.Write(e);
            }
        }

        // WssAgentComponent
        public override void LogSilent(UserData userData)
        {
            // Builds the same default state as InitForSelect without showing a dialog, so
            // GetLogProduct has a state to read when isSilent is true.
            _wssAgentUiState = new WssAgentUiState().InitForUi(SdProduct.ProductTitle, SdProduct.ProductShortName.ToString());
            _wssAgentUiState.EtwTrace = Wpp.CreateDefaultEtwTrace(BaseView);
            IsLoggingEnabled = _wssAgentUiState.IsLoggingEnabled;
        }

        // WssAgentComponent
        public override void LogEnableDisable(UserData userData)
        {
            // Works as a toggle: when enabled, the state is dropped entirely; when disabled, a new
            // default is built. Settings made in LogUi are therefore lost after switching logging
            // off and on again.
            if (IsLoggingEnabled)
            {
                _wssAgentUiState = null;
                IsLoggingEnabled = false;
            }
            else
            {
                _wssAgentUiState = new WssAgentUiState().InitForUi(SdProduct.ProductTitle, SdProduct.ProductShortName.ToString());
                _wssAgentUiState.EtwTrace = Wpp.CreateDefaultEtwTrace(BaseView);
                // Here the flag is set to true directly, not read from the new state as
                // InitForSelect and LogSilent do.
                IsLoggingEnabled = true;
            }
        }

        public override void LogUi(UserData userData)
        {
            // The dialog edits a fresh state or a clone, so Cancel leaves the stored state
            // untouched.
            WssAgentUiState wssAgentUiState;
            if (_wssAgentUiState == null)
            {
                wssAgentUiState = new WssAgentUiState().InitForUi(SdProduct.ProductTitle, SdProduct.ProductShortName.ToString());
                // WssAgentComponent
                wssAgentUiState.EtwTrace = Wpp.CreateDefaultEtwTrace(BaseView);
            }
            else
            {
                wssAgentUiState = _wssAgentUiState.Clone();
            }

            var dlg = new WssAgentUi { ViewModel = { WssAgentUiState = wssAgentUiState } };
            // ShowDialog returns a nullable bool; null is treated like Cancel.
            var result = dlg.ShowDialog() ?? false;
            // Only an OK result stores the edited state and refreshes the enabled flag.
            if (!result) return;

            // The edited object itself becomes the stored state; no further copy is made.
            _wssAgentUiState = wssAgentUiState;
            IsLoggingEnabled = _wssAgentUiState.IsLoggingEnabled;
        }

        public override LogProduct GetLogProduct(UserData userData, bool isSilent)
        {
            // Silent runs without a logging state produce no log product here.
            if (isSilent && _wssAgentUiState == null) return null;
            // LogProdActions builds the action list from the stored state and user data, and its
            // Error value is copied into the result next to the actions.
            var loggingActions = new LogProdActions(SdProduct.ProductShortName, _wssAgentUiState);
            var actions = loggingActions.Create(userData);
            var logProduct = new LogProduct
            {
                Error = loggingActions.Error,
                ProductTitle = SdProduct.ProductTitle,
                ProductShortName = SdProduct.ProductShortNameStr,
                LogUi = _wssAgentUiState.LoggingUiAsStr,
                LogActions = actions
            };
            return logProduct;
        }
    }
}
