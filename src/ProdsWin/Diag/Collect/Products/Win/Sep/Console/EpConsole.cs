using System.Collections.Generic;
using Diag.Collect.LogProd;
using Diag.Collect.Products.Win.Sep.Console.LogUi;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Script;

namespace Diag.Collect.Products.Win.Sep.Console
{
    /// <summary>
    /// Product entry for the endpoint protection console, the counterpart of EpAgent: CheckUrls
    /// reads the console's title through Current. Like SpeConsole it collects and reports through
    /// its scripts and logs through its WPP trace; it has no logging options window, so logging is
    /// toggled with the default trace.
    /// </summary>
    public class EpConsole : Diag.Product
    {
        private SepConsoleUiState _sepConsoleUiState;

        /// <summary>
        /// Set by every constructor call, so it refers to the most recently created instance.
        /// </summary>
        internal static EpConsole Current { get; private set; }

        public override LoadDbWriters InstalledDbWrites =>
            new LoadDbWriters("ProdsWin",
                "Diag.Collect.Products.Win.Sep.Console.SepConsoleCollection.xaml");

        public override LoadDbWriters InstalledReports =>
            new LoadDbWriters("ProdsWin",
                "Diag.Collect.Products.Win.Sep.Console.SepConsoleReportsInstalled.xaml");

        public override bool HasLoggingUi => true;

        public override bool HasLoggingOptionsUi => false;

        public EpConsole(SdProduct sdProduct) : base(sdProduct)
        {
            Current = this;
        }

        public override void InitDbEntries(UserData userData)
        {
        }

        /// <summary>
        /// Toggles logging. Turning it off drops the state, and turning it on creates the default
        /// trace.
        /// </summary>
        public override void LogEnableDisable(UserData userData)
        {
            if (IsLoggingEnabled)
            {
                _sepConsoleUiState = null;
                IsLoggingEnabled = false;
            }
            else
            {
                _sepConsoleUiState = new SepConsoleUiState()
                    .InitForUi(SdProduct.ProductTitle, SdProduct.ProductShortName.ToString(), userData);
                _sepConsoleUiState.EtwTrace = SepConsoleWpp.CreateDefaultEtwTrace(userData);
                IsLoggingEnabled = _sepConsoleUiState.IsLoggingEnabled;
            }
        }

        public override LogProduct GetLogProduct(UserData userData, bool isSilent)
        {
            // Silent runs produce no log product, as for SpeConsole.
            if (isSilent) return null;
            var logActions = new List<LogAction>();
            _sepConsoleUiState.EtwTrace.AddLogActions(logActions, ProductName.ProductShortName.SepConsole, SdProduct.ProductTitle);
            return new LogProduct
            {
                ProductTitle = SdProduct.ProductTitle,
                ProductShortName = SdProduct.ProductShortNameStr,
                LogUi = _sepConsoleUiState.LoggingUiAsStr,
                LogActions = logActions
            };
        }
    }
}
