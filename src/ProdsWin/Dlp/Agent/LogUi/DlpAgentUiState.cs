/*
 * Holds the DLP Agent logging choices edited in the dialog and reports them to the shared logging
 * flow through IsLoggingEnabled and LoggingUiAsStr, both recomputed on every read. Reactive
 * properties raise change notifications for data binding. InitForUi sets the component names and
 * applies the defaults; SetDefault and SetDisabled switch the three logging options together;
 * Clone copies the settings into a new object.
 */
using Diag.Collect.LogProd;
using ReactiveUI.Fody.Helpers;

namespace Diag.Collect.Products.Win.Dlp.Agent.LogUi
{
    public class DlpAgentUiState : LoggingUiState
    {
        public override bool IsLoggingEnabled => CheckIfLogging();
        public override string LoggingUiAsStr => GetAsString();

        [Reactive] 
        public bool IsAgentDebugStrings { get; set; } = false;
        
        [Reactive] 
        public bool IsEtw { get; set; } = false;
        
        [Reactive] 
        public bool IsLogFileSettings { get; set; } = false;

        [Reactive]
        public string? ToolsPassword { get; set; } = null;
        
        [Reactive] 
        public bool IsToolsPasswordValid { get; set; } = false;
        
        [Reactive] 
        public string? LogLevelDefaultLevel { get; set; } = null;
        
        /// <summary>
        /// Both limits stay 0 until SetDefault assigns them.
        /// </summary>
        [Reactive] 
        public long LoggingMaxFiles { get; set; } = 0;
        
        [Reactive] 
        public long LoggingMaxFileSizeBytes { get; set; } = 0;
        
        /// <summary>
        /// Filled by the view model after a successful password test; it is not reactive, and Clone
        /// does not copy it.
        /// </summary>
        public string[]? Output { get; set; } = null;

        /// <summary>
        /// Returns the same instance, so the call can be chained where the state is created.
        /// </summary>
        public DlpAgentUiState InitForUi(string componentTitle, string componentShortname)
        {
            ComponentTitle = componentTitle;
            ComponentShortname = componentShortname;
            
            SetDefault();
            
            return this;
        }

        public DlpAgentUiState Clone()
        {
            return new DlpAgentUiState
            {
                ComponentTitle = ComponentTitle,
                ComponentShortname = ComponentShortname,
                IsEtw = IsEtw,
                IsAgentDebugStrings = IsAgentDebugStrings,
                IsLogFileSettings = IsLogFileSettings,
                ToolsPassword = ToolsPassword,
                IsToolsPasswordValid = IsToolsPasswordValid,
                LogLevelDefaultLevel = LogLevelDefaultLevel,
                LoggingMaxFiles = LoggingMaxFiles,
                LoggingMaxFileSizeBytes = LoggingMaxFileSizeBytes,
            };
        }
        
        private bool CheckIfLogging()
        {
            // Log file settings count only with a validated password. For example,
            // IsLogFileSettings true, password not valid and the other two options off gives
            // false.
            if (IsEtw || IsAgentDebugStrings || (IsLogFileSettings && IsToolsPasswordValid))
            {
                return true;
            }
            return false;
        }
        
        private string GetAsString()
        {
            var sr = CreateStringBuilder();
            sr.AppendLine();

            sr.AppendLine("DLP Agent Logging: ");
            var debugStrings = IsAgentDebugStrings ? "Enabled" : "Disabled";
            sr.AppendLine("    Debug Strings: " + debugStrings);
            sr.AppendLine();
            
            var etw = IsEtw ? "Enabled" : "Disabled";
            sr.AppendLine("    Event Tracing for Windows: " + etw);
            // The three component lines are fixed text, printed whenever ETW is on.
            if (IsEtw)
            {
                sr.AppendLine("        vfsmfd: Enabled");
                sr.AppendLine("        vrtam: Enabled");
                sr.AppendLine("        vnwcd: Enabled");
            }
            sr.AppendLine();
            
            var logFiles = IsLogFileSettings ? "Enabled" : "Disabled";
            sr.AppendLine("    Debug Logging: " + logFiles);
            // Level and limits are printed only when log file settings are on and the password is
            // valid; otherwise only the validity line, or nothing, follows.
            if (IsLogFileSettings)
            {
                var validToolsPassword = IsToolsPasswordValid ? "Yes" : "No";
                sr.AppendLine("        Valid Tools Password: " + validToolsPassword);
                if (IsToolsPasswordValid)
                {
                    sr.AppendLine("        Log Level: " + LogLevelDefaultLevel);
                    sr.AppendLine($"        Max Files: {LoggingMaxFiles}");
                    sr.AppendLine($"        Max File Size (Bytes): {LoggingMaxFileSizeBytes}");
                }
            }

            return sr.ToString();
        }

        /// <summary>
        /// The password and its validity are left untouched, so a password already tested stays
        /// valid after pressing Standard.
        /// </summary>
        public void SetDefault()
        {
            IsAgentDebugStrings = true;
            IsEtw = true;

            IsLogFileSettings = true;
            LogLevelDefaultLevel = "Finest";
            LoggingMaxFiles = 10;
            LoggingMaxFileSizeBytes = 51200000;
        }

        /// <summary>
        /// Only the three switches are cleared; level, limits and password keep their values for a
        /// later SetDefault or manual re-enable.
        /// </summary>
        public void SetDisabled()
        {
            IsAgentDebugStrings = false;
            IsEtw = false;
            IsLogFileSettings = false;
        }
    }
}
