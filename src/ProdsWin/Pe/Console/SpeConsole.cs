/*
 * Product plug-in for the console. InitDbEntries registers its install folder, and the logging
 * members share one piece of state, _speConsoleUiState. LogEnableDisable toggles that state
 * between null and defaults, LogUi edits a copy in a dialog and keeps it only on OK, and
 * GetLogProduct turns the current state into log actions. GetLogProduct reads the state, so
 * LogEnableDisable or LogUi must have set it first.
 */
using System;
using Diag.Collect.LogProd;
using Diag.Collect.Win.LogCmds;
using Diag.Collect.Products.Win.Pe.Console.LogUi;
using Diag.Database.Models;
using Diag.Script;

namespace Diag.Collect.Products.Win.Pe.Console
{
    public class SpeConsole : Diag.Product
    {
        private SpeConsoleUiState _speConsoleUiState;

        public override LoadDbWriters InstalledDbWrites =>
            new LoadDbWriters("ProdsWin",
                "Diag.Collect.Products.Win.Pe.Console.SpeConsoleCollection.xaml");

        public override LoadDbWriters InstalledReports =>
            new LoadDbWriters("ProdsWin",
                "Diag.Collect.Products.Win.Pe.Console.SpeConsoleReportsInstalled.xaml");

        public override bool HasLoggingUi => true;

        public SpeConsole(Database.Models.DalreLin.SdProduct sdProduct) : base(sdProduct)
        {
        }

        public override void InitDbEntries(UserData userData)
        {
            try
            {
                MapIdsSPeConsole.Add(userData);
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
            }
        }

        public override void LogEnableDisable(UserData userData)
        {
            // Toggle: turning logging off drops the state entirely, while turning it on starts
            // from fresh defaults rather than any earlier choices.
            if (IsLoggingEnabled)
            {
                _speConsoleUiState = null;
                IsLoggingEnabled = false;
            }
            else
            {
                _speConsoleUiState = new SpeConsoleUiState()
                    .InitForUi(SdProduct.ProductTitle, SdProduct.ProductShortName.ToString());
                IsLoggingEnabled = true;
            }
        }

        public override void LogUi(UserData userData)
        {
            SpeConsoleUiState state;
            // The dialog edits a clone, or new defaults when no state exists, so cancelling leaves
            // the stored state untouched.
            state = _speConsoleUiState == null ?
                new SpeConsoleUiState().InitForUi(SdProduct.ProductTitle, SdProduct.ProductShortName.ToString()) :
                _speConsoleUiState.Clone();

            SpeConsoleLogUi dlg = new SpeConsoleLogUi {ViewModel = {SpeConsoleUiState = state}};
            // Only an OK result commits the edited copy and updates IsLoggingEnabled from it.
            if (dlg.ShowDialog() != true) return;
            _speConsoleUiState = state;
            IsLoggingEnabled = _speConsoleUiState.IsLoggingEnabled;
        }
        public override LogProduct GetLogProduct(UserData userData, bool isSilent)
        {
            // Silent runs get no log product.
            if (isSilent) return null;
            // Reads _speConsoleUiState, which must be non-null here.
            SpeConsoleLogProdActions logProdActions = new SpeConsoleLogProdActions(_speConsoleUiState);
            var logActions = logProdActions.Create(userData);
            LogProduct logProduct = new LogProduct
            {
                ProductTitle = SdProduct.ProductTitle,
                ProductShortName = SdProduct.ProductShortNameStr,
                LogUi = _speConsoleUiState.LoggingUiAsStr,
                LogActions = logActions
            };

            return logProduct;
        }
    }
}
