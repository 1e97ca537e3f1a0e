/*
 * Builds the list of log actions for the agent component from its dialog state. ETW trace actions
 * come first, followed by one trace entry: either a marker showing tracing was off, or a network
 * trace action carrying the commands that NetworkTrace generates. The state object is given at
 * construction and read on each Create call, and each call returns a new list.
 */
using System;
using System.Collections.Generic;
using Diag.Script;
using Diag.Collect.LogProd;
using Diag.Collect.Products.Win.Wss.Agent.LogUi;
using static Diag.ProductName;

namespace Diag.Collect.Products.Win.Wss.Agent
{
    // WssAgentComponent
    class LogProdActions
    {
        private readonly ProductShortName _productShortName;
        private readonly WssAgentUiState _wssAgentUiState;

        public bool IsError => !Error.IsNullOrEmpty();
        public string Error { get; private set; }

        public LogProdActions(ProductShortName productShortName, WssAgentUiState wssAgentUiState)
        {
            _productShortName = productShortName;
            _wssAgentUiState = wssAgentUiState;
        }

        public List<LogAction> Create(UserData userData)
        {
            var list = new List<LogAction>();
            // ETW actions come first, so EtwTrace must be set before this runs; every creation
            // path sets it.
            _wssAgentUiState.EtwTrace.AddLogActions(list, ProductShortName.WssAgent, _wssAgentUiState.ComponentTitle);
            AddTraceLog(list, userData);
            return list;
        }

        private void AddTraceLog(List<LogAction> list, UserData userData)
        {
            // When network logging is off, one action with null commands is added so the output
            // still records that tracing was disabled. With the WssAgent short name, its key is
            // "WssAgent.TraceSession.Disabled".
            if (!_wssAgentUiState.IsNetworkLogging)
            {
                var purpose = _wssAgentUiState.ComponentTitle + " trace logging was not enabled";
                var actionKey = $"{_productShortName}.TraceSession.Disabled";
                list.Add(new LogAction(_productShortName, actionKey, purpose, null));
                return;
            }

            // Network trace
            var purpose2 = "Network trace and PCAP logging";
            // ExeFile is the wssad.exe path from the sd map; NetworkTrace's pcap path step runs
            // that file directly.
            var options = new NetworkTraceOptions()
            {
                ShortName = ProductShortName.Wss,
                Purpose = purpose2,
                ExeFile = userData.SdMaps.Find("Wss.File.WssadExe")
            };
            var networkTrace = new NetworkTrace(userData, options);
            var cmds = networkTrace.CreateCmds();

            var actionKey2 = $"{_productShortName}.NetworkTraceLog";
            list.Add(new LogAction(_productShortName, actionKey2, purpose2, cmds));
        }
    }
}
