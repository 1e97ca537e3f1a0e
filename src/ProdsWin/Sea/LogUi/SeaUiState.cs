/*
 * Holds the agent's logging choices for the logging dialog and turns them into log actions.
 * SeaUiState keeps the ETW trace setting, whether a Wss product is installed, and whether it
 * should capture network traffic. From these it derives IsLoggingEnabled and a text summary.
 * SeaLoggingActions reads a SeaUiState and builds the LogAction list: the ETW trace actions first,
 * then a network trace action when capture applies. EtwTrace must be assigned before
 * IsLoggingEnabled, Clone, the summary or Create are used, because each of them reads it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Diag.Collect.LogProd;
using Diag.Collect.Products.Win.Wss;
using Diag.Collect.Win.Lib;
using static Diag.ProductName;
using Diag.Script;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Collect.Products.Win.Sea.LogUi
{
    internal class SeaLoggingActions
    {
        /// <summary>
        /// The state is held by reference, so Create sees its values as they are at call time.
        /// </summary>
        private SeaUiState _seaUiState;

        /// <summary>
        /// True whenever Error holds any non-empty text.
        /// </summary>
        public bool IsError => !Error.IsNullOrEmpty();
        public string Error { get; private set; }

        public SeaLoggingActions(SeaUiState seaUiState)
        {
            _seaUiState = seaUiState;
        }

        public List<LogAction> Create(UserData userData)
        {
            var list = new List<LogAction>();

            _seaUiState.EtwTrace.AddLogActions(list, ProductShortName.SepAgent, userData.ProductName.GetProductTitle(ProductShortName.SepAgent));
            // Both flags are required; a capture flag left on without an installed blade adds
            // nothing.
            if (_seaUiState.IsWssBladeInstalled && _seaUiState.IsWssBladeCaptureNetwork)
            {
                AddWssBladeNetworkCapture(list, userData);
            }

            return list;
        }

        private void AddWssBladeNetworkCapture(List<LogAction> list, UserData userData)
        {
            // The blade directory comes from the SdMaps entry registered under
            // MapIdsSea.WssBladeDefsDir; wssad.exe is expected inside it.
            var wssBladePath = userData.SdMaps.Find(MapIdsSea.WssBladeDefsDir);

            var purpose = "Network trace and PCAP logging";
            // The fully qualified name selects the Wss NetworkTraceOptions type.
            var networkTraceOptions = new Diag.Collect.Products.Win.Wss.NetworkTraceOptions()
            {
                ShortName = ProductShortName.Wss,
                Purpose = purpose,
                ExeFile = System.IO.Path.Combine(wssBladePath, "wssad.exe"),
            };

            var networkTrace = new NetworkTrace(userData, networkTraceOptions);
            var logCmds = networkTrace.CreateCmds();

            // Concatenating the enum uses its name, so this gives "Wss.NetworkTraceLog".
            var name = ProductShortName.Wss + ".NetworkTraceLog";
            list.Add(new LogAction(ProductShortName.Wss, name, purpose, logCmds));
        }
    }

    public class SeaUiState : LoggingUiState
    {
        /// <summary>
        /// The Reactive attribute raises change notification so UI bindings follow edits;
        /// IsWssBladeInstalled lacks it, so changes to it do not notify.
        /// </summary>
        [Reactive] public Diag.Collect.Win.Lib.EtwTrace EtwTrace { get; set; }

        public bool IsWssBladeInstalled { get; set; }

        [Reactive] public bool IsWssBladeCaptureNetwork { get; set; }

        public override bool IsLoggingEnabled => CheckIfLogging();

        public override string LoggingUiAsStr => GetAsString();

        public SeaUiState InitForUi(string componentTitle, string componentShortname, UserData userData)
        {
            this.ComponentTitle = componentTitle;
            this.ComponentShortname = componentShortname;

            // Either Wss or WssBlade counts as installed.
            IsWssBladeInstalled = userData.DbProducts.IsInstalled(ProductShortName.Wss)
                                        || userData.DbProducts.IsInstalled(ProductShortName.WssBlade);

            // This runs after IsWssBladeInstalled is set, because the default capture value copies
            // it.
            SetDefault();
            return this;
        }

        public SeaUiState Clone()
        {
            // EtwTrace is cloned, not shared, because LogUi edits this copy and discards it on
            // cancel.
            var clone = new SeaUiState()
            {
                ComponentTitle = ComponentTitle,
                ComponentShortname = ComponentShortname,
                EtwTrace = EtwTrace.Clone(),
                IsWssBladeInstalled = IsWssBladeInstalled,
                IsWssBladeCaptureNetwork = IsWssBladeCaptureNetwork
            };

            return clone;
        }

        public void SetDefault()
        {
            // By default, capture is on exactly when a blade is installed.
            IsWssBladeCaptureNetwork = IsWssBladeInstalled;
        }

        public void SetDisabled()
        {
            // Only capture is turned off; the ETW trace setting is left as it is.
            IsWssBladeCaptureNetwork = false;
        }

        public void SetWppOnly()
        {

        }

        private bool CheckIfLogging()
        {
            // Any trace type other than Disabled means logging is on, whatever the capture
            // setting.
            if (EtwTrace.Type != Diag.Collect.Win.Lib.EtwTrace.TraceType.Disabled)
            {
                return true;
            }

            if (IsWssBladeInstalled && IsWssBladeCaptureNetwork)
            {
                return true;
            }

            return false;
        }

        private string GetAsString()
        {
            var sb = CreateStringBuilder();

            // Sep logging
            sb.AppendLine(EtwTrace.LogUiAsStr);

            // WSS logging
            if (IsWssBladeInstalled)
            {
                sb.AppendLine();
                sb.AppendLine(BreakWith("Cloud SWG"));
                sb.AppendLine();
                // With a blade installed, the summary ends with a "Cloud SWG" break and one
                // capture status line; without one, the section is left out.
                sb.AppendLine(IsWssBladeCaptureNetwork ? "Is capturing Network Traffic" : "Is not capturing Network Traffic");
            }

            return sb.ToString();
        }
    }
}
