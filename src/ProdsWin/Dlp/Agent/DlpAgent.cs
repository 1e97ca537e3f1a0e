/*
 * Connects the DLP Agent to the diagnostic tool as a product: it names the XAML resources for
 * installed collection and reports, maps agent IDs during database setup, and manages logging
 * settings. The settings live in one cached UI state object. LogEnableDisable creates or drops it,
 * and LogUi edits it through a dialog. For non-silent runs, GetLogProduct turns the cached state
 * into logging actions, and IsLoggingEnabled follows that state after each change.
 */
using System;
using Diag.Collect.LogProd;
using Diag.Collect.Products.Win.Dlp.Agent.LogCmds;
using Diag.Collect.Products.Win.Dlp.Agent.LogUi;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Products.Win.Dlp.Agent
{
    public class DlpAgent : Diag.Product
    {
        /// <summary>
        /// This is null until logging is enabled or the dialog is accepted, and LogEnableDisable
        /// sets it back to null when logging is turned off.
        /// </summary>
        private DlpAgentUiState _dlpAgentUiState;

        public override bool HasLoggingUi => true;

        public override LoadDbWriters InstalledDbWrites
            => new LoadDbWriters("ProdsWin", "Diag.Collect.Products.Win.Dlp.Agent.Collection.xaml");

        public override LoadDbWriters InstalledReports => new LoadDbWriters(
            "ProdsWin",
            "Diag.Collect.Products.Win.Dlp.Agent.DlpAgentReportsInstalled.xaml"
        );

        public DlpAgent(SdProduct sdProduct) : base(sdProduct)
        {
        }

        public override void InitDbEntries(UserData userData)
        {
            try
            {
                MapIdsDlpAgent.Add(userData);
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
                // Mapping failures are logged and sent as telemetry instead of being rethrown, so
                // product setup goes on without the mapped entries.
                e.SendTelemetry(new ObjectName().FullName);
            }
        }

        public override void LogEnableDisable(UserData userData)
        {
            if (IsLoggingEnabled)
            {
                IsLoggingEnabled = false;
                _dlpAgentUiState = null;
            }
            else
            {
                _dlpAgentUiState = new DlpAgentUiState().InitForUi(SdProduct.ProductTitle, SdProduct.ProductShortName.ToString());
                IsLoggingEnabled = true;
            }
        }

        public override void LogUi(UserData userData)
        {
            DlpAgentUiState dlpAgentUiState;

            if (_dlpAgentUiState == null)
            {
                dlpAgentUiState = new DlpAgentUiState().InitForUi(SdProduct.ProductTitle, SdProduct.ProductShortName.ToString());
            }
            else
            {
                // The dialog edits a clone, so cancelling leaves the cached state untouched; the
                // clone replaces it only when Show returns true.
                dlpAgentUiState = _dlpAgentUiState.Clone();
            }

            if (new ShowDlpAgentUi(dlpAgentUiState, userData).Show())
            {
                _dlpAgentUiState = dlpAgentUiState;
                IsLoggingEnabled = _dlpAgentUiState.IsLoggingEnabled;
            }
            else
            {
                // After a cancel, logging is reported as off if no state is cached; otherwise the
                // earlier cached setting stays in force.
                IsLoggingEnabled = _dlpAgentUiState != null && _dlpAgentUiState.IsLoggingEnabled;
            }
        }

        public override LogProduct GetLogProduct(UserData userData, bool isSilent)
        {
            if (isSilent)
            {
                // Silent runs return null before the cached UI state is read.
                return null;
            }

            // A non-silent call expects _dlpAgentUiState to have been set by LogEnableDisable or
            // by an accepted LogUi, because it is read here and for LoggingUiAsStr below.
            var logCmds = new AgentLoggingActions(_dlpAgentUiState);
            var list = logCmds.Create(userData);
            return new LogProduct
                   {
                       ProductTitle = SdProduct.ProductTitle,
                       ProductShortName = SdProduct.ProductShortNameStr,
                       LogUi = _dlpAgentUiState.LoggingUiAsStr,
                       LogActions = list
                   };
        }
    }
}
