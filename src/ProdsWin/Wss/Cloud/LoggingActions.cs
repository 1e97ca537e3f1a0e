/*
 * Builds the cloud component's log actions from its dialog state. Unlike the agent builder, there
 * are no ETW actions, only one trace entry: either a marker with no commands showing tracing was
 * off, or a network trace action. Each Create call returns a new list.
 */
using System.Collections.Generic;
using Diag.Script;
using System;
using Diag.Collect.LogProd;
using Diag.Collect.Products.Win.Wss.Cloud.LogUi;
using static Diag.ProductName;

namespace Diag.Collect.Products.Win.Wss.Cloud
{
    /// <summary>
    /// Builds the log actions for the cloud component from the dialog state.
    /// </summary>
    class LoggingActions
    {
        private readonly ProductShortName _productShortName;
        private readonly WssCloudUiState _wssCloudUiState;

        public bool IsError => !Error.IsNullOrEmpty();
        public string Error { get; private set; }

        public LoggingActions(ProductShortName productShortName, WssCloudUiState wssCloudUiState)
        {
            _productShortName = productShortName;
            _wssCloudUiState = wssCloudUiState;
        }

        public List<LogAction> Create(UserData userData)
        {
            var list = new List<LogAction>();
            AddTraceLog(list, userData);
            return list;
        }

        private void AddTraceLog(List<LogAction> list, UserData userData)
        {
            if (!_wssCloudUiState.IsNetworkLogging)
            {
                // Disabled logging adds one action with null commands. With the WssCloud short
                // name, its key is "WssCloud.TraceSession.Disabled".
                var purpose = _wssCloudUiState.ComponentTitle + " trace logging was not enabled";
                var actionKey = $"{_productShortName}.TraceSession.Disabled";
                list.Add(new LogAction(_productShortName, actionKey, purpose, null));
                return;
            }

            // Network trace
            var purpose2 = "Network trace logging for " + _wssCloudUiState.ComponentTitle;
            // No ExeFile is set here, so only the short name and purpose reach NetworkTrace
            // through these options.
            var options = new NetworkTraceOptions()
            {
                ShortName = ProductShortName.WssCloud,
                Purpose = purpose2
            };

            var networkTrace = new NetworkTrace(userData, options);
            var cmds = networkTrace.CreateCmds();

            // This key suffix matches the agent builder's, so the two components' keys differ only
            // by their short name prefix.
            var actionKey2 = $"{_productShortName}.NetworkTraceLog";
            list.Add(new LogAction(_productShortName, actionKey2, purpose2, cmds));
        }
    }
}
