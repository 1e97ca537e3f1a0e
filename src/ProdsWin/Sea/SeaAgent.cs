/*
 * Registers the agent's path map entries when the database is initialised. It also keeps its
 * logging state, a SeaUiState, across selection, silent logging, the enable or disable toggle and
 * the logging dialog, and exposes dump and EDR choices through an options dialog. GetLogProduct
 * reads _seaUiState's members, so it needs a state first created by InitForSelect, LogSilent,
 * LogEnableDisable turning logging on, or LogUi. IsMiniDmp is static, so its choice is shared by
 * every instance.
 */
using System;
using Diag.Collect.LogProd;
using Diag.Collect.Products.Win.Sea.LogUi;
using Diag.Collect.Products.Win.Sea.OptionsUi;
using Diag.Collect.Win.Detect;
using static Diag.ProductName;
using Diag.Script;

namespace Diag.Collect.Products.Win.Sea
{
    public class SeaAgent : Diag.Product
    {
        internal const string ProductTitle = "Alvovio Enterprise Agent";
        internal static ProductShortName ShortName => ProductShortName.Sea;
        internal static string ShortNameStr => ProductShortName.Sea.ToString();

        private SeaUiState _seaUiState;

        public override bool HasLoggingUi => true;
        public override bool HasOptionUi => true;

        /// <summary>
        /// Defaults to true, meaning mini dumps until the options dialog changes it.
        /// </summary>
        internal static bool IsMiniDmp { get; private set; } = true;

        public override LoadDbWriters InstalledDbWrites =>
            new LoadDbWriters("ProdsWin", "Diag.Collect.Products.Win.Sea.SeaAgentCollection.xaml");

        public override LoadDbWriters InstalledReports =>
            new LoadDbWriters("ProdsWin", "Diag.Collect.Products.Win.Sea.ReportsInstalled.xaml");

        public SeaAgent(Database.Models.DalreLin.SdProduct sdProduct) : base(sdProduct) {}

        public override void InitDbEntries(UserData userData)
        {
            try
            {
                // Errors from detection or map registration are logged, and OptionState is still
                // reset to Default afterwards.
                var regKey = DetectEapPlugin.GetBaseRegKey();
                MapIdsSea.Add(userData, regKey);
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
            }

            OptionState = OptionStateType.Default;
        }

        public override void InitForSelect(UserData userData)
        {
            // With neither Wss product installed, no state is built and IsLoggingEnabled is left
            // unchanged.
            if (!userData.DbProducts.IsInstalled(ProductShortName.Wss) &&
                !userData.DbProducts.IsInstalled(ProductShortName.WssBlade))
            {
                return;
            }

            _seaUiState = CreateSeaUiState(userData);
            IsLoggingEnabled = _seaUiState.IsLoggingEnabled;
            OptionState = OptionStateType.Default;
        }

        public override void LogSilent(UserData userData)
        {
            _seaUiState = CreateSeaUiState(userData);
            IsLoggingEnabled = _seaUiState.IsLoggingEnabled;
        }

        public override void LogEnableDisable(UserData userData)
        {
            // Turning logging off drops the state; turning it on builds a fresh default state, not
            // the last one edited.
            if (IsLoggingEnabled)
            {
                _seaUiState = null;
                IsLoggingEnabled = false;
            }
            else
            {
                _seaUiState = CreateSeaUiState(userData);
                IsLoggingEnabled = true;
            }
        }

        public override void LogUi(UserData userData)
        {
            // The dialog edits a clone, or a new state if none exists, so a cancel leaves the
            // current state untouched.
            var state = _seaUiState == null ? CreateSeaUiState(userData) : _seaUiState.Clone();
            var logUi = new SeaLogUi() {ViewModel = {SeaUiState = state}};

            var result = logUi.ShowDialog();
            if (result != true)
            {
                return;
            }

            // The edited state replaces the stored one only on OK, and the enabled flag is
            // recomputed from it.
            _seaUiState = state;
            IsLoggingEnabled = _seaUiState.IsLoggingEnabled;
        }

        public override LogProduct GetLogProduct(UserData userData, bool isSilent)
        {
            var seaLoggingActions = new SeaLoggingActions(_seaUiState);
            var logActions = seaLoggingActions.Create(userData);

            return new LogProduct()
            {
                Error = seaLoggingActions.Error,
                ProductTitle = SdProduct.ProductTitle,
                ProductShortName = SdProduct.ProductShortName.ToString(),
                LogUi = _seaUiState.LoggingUiAsStr,
                LogActions = logActions
            };
        }

        public override void OptionUi(UserData userData)
        {
            var optionsUi = new SeaOptionsUi();
            // Exactly one of the two radio flags is set, mirroring IsMiniDmp.
            if (IsMiniDmp)
            {
                optionsUi.ViewModel.IsFullDmp = false;
                optionsUi.ViewModel.IsMiniDmp = true;
            }
            else
            {
                optionsUi.ViewModel.IsFullDmp = true;
                optionsUi.ViewModel.IsMiniDmp = false;
            }
            optionsUi.ViewModel.IsEdrRocksDbCollected = Esa.Esa.IsEdrRocksDbCollected;

            var result = optionsUi.ShowDialog();
            if (result != true)
            {
                return;
            }

            // Of the dump pair only the mini flag is read back; full dump is simply its opposite.
            // The EDR RocksDb choice goes to the flag EdrRocksDbs reads.
            IsMiniDmp = optionsUi.ViewModel.IsMiniDmp;
            Esa.Esa.IsEdrRocksDbCollected = optionsUi.ViewModel.IsEdrRocksDbCollected;
            // Set marks that the user confirmed options, in contrast to the Default set on init
            // and select.
            OptionState = OptionStateType.Set;
        }

        private SeaUiState CreateSeaUiState(UserData userData)
        {
            // InitForUi sets titles and the capture default; the ETW trace is assigned afterwards
            // from SeaWpp's default.
            var seaUiState = new SeaUiState().InitForUi(SdProduct.ProductTitle, SdProduct.ProductShortName.ToString(), userData);
            seaUiState.EtwTrace = SeaWpp.CreateDefaultEtwTrace(userData);

            return seaUiState;
        }
    }
}
