/*
 * Holds the choice made in the WSS cloud logging dialog. A single network-trace flag decides
 * whether logging counts as enabled and drives the text summary.
 */
using Diag.Collect.LogProd;
using ReactiveUI.Fody.Helpers;

namespace Diag.Collect.Products.Win.Wss.Cloud.LogUi
{
    public class WssCloudUiState : LoggingUiState
    {
        public override bool IsLoggingEnabled => CheckIfLogging();
        public override string LoggingUiAsStr => GetAsString();
        [Reactive] public bool IsNetworkLogging { get; set; }

        /// <summary>
        /// Copies the title, short name, silent flag and network flag. The two computed properties
        /// follow from the copied flag.
        /// </summary>
        public WssCloudUiState Clone()
        {
            return new WssCloudUiState
            {
                ComponentTitle = ComponentTitle,
                ComponentShortname = ComponentShortname,
                IsSilentUi = IsSilentUi,
                IsNetworkLogging = IsNetworkLogging
            };
        }

        public WssCloudUiState InitForUi(string componentTitle, string componentShortname)
        {
            ComponentTitle = componentTitle;
            ComponentShortname = componentShortname;
            // Network logging starts switched on each time the state is prepared for the dialog.
            IsNetworkLogging = true;
            return this;
        }

        private bool CheckIfLogging()
        {
            return IsNetworkLogging;
        }

        private string GetAsString()
        {
            var buff = CreateStringBuilder();
            // When the flag is true, the summary line reads "Network trace logging is enabled".
            var enabledDis = IsNetworkLogging ? "enabled" : "disabled";
            buff.AppendLine("Network trace logging is " + enabledDis);
            return buff.ToString();
        }
    }
}
