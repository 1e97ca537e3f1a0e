/*
 * Connects the server product to the framework. It names the XAML resources for installed data and
 * reports, queues map ids at init, and keeps a PeServerUiState that the logging dialog edits and
 * GetLogProduct turns into log actions. The state starts null and is created by InitForSelect, by
 * LogEnableDisable or by a confirmed dialog. LogEnableDisable switches between a fresh default
 * state and no state. Every state it creates is told whether the installed version is 9.0 or
 * later.
 */
using Diag.Collect.LogProd;
using Diag.Collect.Products.Win.Pe.Server.LogUi;
using static Diag.Collect.Products.Win.Pe.Server.LogUi.Wpp;
using Diag.Collect.Win.Detect;
using Diag.Database.Models.DalreLin;
using static Diag.ProductName;
using Diag.Script;
using System;

namespace Diag.Collect.Products.Win.Pe.Server
{
    public class PeServer : Diag.Product
    {
        private PeServerUiState _peServerUiState;

        public override LoadDbWriters InstalledDbWrites =>
            new LoadDbWriters("ProdsWin", "Diag.Collect.Products.Win.Pe.Server.Collection.xaml");
        public override LoadDbWriters InstalledReports =>
            new LoadDbWriters("ProdsWin", "Diag.Collect.Products.Win.Pe.Server.ReportsInstalled.xaml");

        public override bool HasLoggingUi => true;

        public PeServer(SdProduct sdProduct) : base(sdProduct)
        {
        }

        /// <summary>
        /// Exceptions from map-id setup are logged here, so product initialisation carries on.
        /// </summary>
        public override void InitDbEntries(UserData userData)
        {
            try
            {
                MapIdsPeServer.Add(userData);
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
            }
        }

        public override void InitForSelect(UserData userData)
        {
            _peServerUiState = new PeServerUiState().InitForUi(SdProduct.ProductTitle,
                SdProduct.ProductShortName.ToString(), IsV9(userData));
        }

        public override void LogEnableDisable(UserData userData)
        {
            // Switching off clears the state, which also makes GetLogProduct return null.
            if (IsLoggingEnabled)
            {
                _peServerUiState = null;
                IsLoggingEnabled = false;
                return;
            }

            _peServerUiState = new PeServerUiState().InitForUi(SdProduct.ProductTitle,
                SdProduct.ProductShortName.ToString(), IsV9(userData));
            // Only this path and the new-state branch of LogUi attach a default ETW trace;
            // InitForSelect does not.
            _peServerUiState.EtwTrace = Wpp.CreateDefaultEtwTrace();
            IsLoggingEnabled = true;
        }

        public override void LogUi(UserData userData)
        {
            PeServerUiState state = null;
            if (_peServerUiState == null)
            {
                state = new PeServerUiState()
                            .InitForUi(SdProduct.ProductTitle,
                                        SdProduct.ProductShortName.ToString(),
                                        IsV9(userData));
                state.EtwTrace = Wpp.CreateDefaultEtwTrace();
            }
            else
            {
                // The dialog edits a clone or a fresh state, so cancelling leaves _peServerUiState
                // as it was.
                state = _peServerUiState.Clone();
            }

            var peServerUi = new PeServerUi();
            peServerUi.ViewModel.PeServerUiState = state;
            var dialogResult = peServerUi.ShowDialog();
            // ShowDialog returns a nullable bool, and both null and false count as cancel.
            if (!(dialogResult.HasValue && dialogResult.Value)) return;

            _peServerUiState = state;
            // After a confirmed dialog, IsLoggingEnabled follows the state's own flag.
            IsLoggingEnabled = _peServerUiState.IsLoggingEnabled;
        }

        public override LogProduct GetLogProduct(UserData userData, bool isSilent)
        {
            // Silent runs, and runs where no state exists yet, produce no log product.
            if (isSilent) return null;

            if (_peServerUiState == null) return null;
            var logProductAction = new LogProdActions(_peServerUiState);
            var logActions = logProductAction.Create(userData);

            return new LogProduct()
            {
                Error = logProductAction.Error,
                ProductTitle = SdProduct.ProductTitle,
                ProductShortName = SdProduct.ProductShortNameStr,
                LogUi = _peServerUiState.LoggingUiAsStr,
                LogActions = logActions
            };
        }

        /// <summary>
        /// Compares the recorded SpeServer version with 9.0; for example, 8.2 gives false, while
        /// 9.0 and 9.1 give true.
        /// </summary>
        private bool IsV9(UserData userData)
        {
            var version = userData.DbProducts.GetVersion(ProductShortName.SpeServer);
            var v9 = new Version("9.0");
            return version.CompareTo(v9) >= 0;
        }
    }
}
