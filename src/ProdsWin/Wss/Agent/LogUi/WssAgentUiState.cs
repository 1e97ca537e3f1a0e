/*
 * Holds the WSS Agent logging choices, an ETW trace setting and a network logging flag, as
 * reactive properties that the dialog binds to. Logging counts as enabled when the trace type is
 * not Disabled or network logging is on. The string form gives the trace summary followed by a WSS
 * Agent section.
 */
using System.Text;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

using Diag.Collect.LogProd;
using Diag.Collect.Win.Lib;

namespace Diag.Collect.Products.Win.Wss.Agent.LogUi
{
    public class WssAgentUiState : LoggingUiState
    {
        [Reactive]
        public EtwTrace EtwTrace { get; set; }
        [Reactive]
        public bool IsNetworkLogging { get; set; }
        public override bool IsLoggingEnabled
        {
            get { return CheckIfLogging(); }
        }
        public override string LoggingUiAsStr
        {
            get { return GetAsString(); }
        }
        /// <summary>
        /// Copies the listed fields and takes EtwTrace from EtwTrace.Clone(). EtwTrace must be
        /// non-null here, in CheckIfLogging and in GetAsString.
        /// </summary>
        public WssAgentUiState Clone()
        {
            WssAgentUiState target = new WssAgentUiState
            {
                ComponentTitle = ComponentTitle,
                ComponentShortname = ComponentShortname,
                IsSilentUi = IsSilentUi,
                EtwTrace = EtwTrace.Clone(),
                IsNetworkLogging = IsNetworkLogging,
            };
            return target;
        }
        /// <summary>
        /// Sets the titles and turns network logging on, then returns this so calls can be chained.
        /// EtwTrace is left unchanged.
        /// </summary>
        public WssAgentUiState InitForUi(string componentTitle, string componentShortname)
        {
            ComponentTitle = componentTitle;
            ComponentShortname = componentShortname;
            // Setup WssAgentUiState Defaults.
            IsNetworkLogging = true;
            return this;
        }
        #region Implementation
        private bool CheckIfLogging()
        {
            if (EtwTrace.Type != EtwTrace.TraceType.Disabled) { return true; }
            return IsNetworkLogging;
        }
        private string GetAsString()
        {
            StringBuilder target = CreateStringBuilder();
            target.AppendLine(EtwTrace.LogUiAsStr);
            target.AppendLine();
            target.AppendLine(BreakWith("WSS Agent"));
            target.AppendLine();
            // One flag drives both lines, so PCAP logging and network trace logging are always
            // reported as both enabled or both disabled.
            string asEnabled = IsNetworkLogging ? "enabled" : "disabled";
            target.AppendLine($"PCAP logging is {asEnabled}"); 
            target.AppendLine($"Network trace logging is {asEnabled}");
            return target.ToString();
        }
        #endregion
    }
}
