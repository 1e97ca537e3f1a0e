using System;
using System.Reactive;
using System.Text;
using Diag.Collect.LogProd;
using Diag.Collect.Win.Lib;
using ReactiveUI.Fody.Helpers;
using System.Collections.Generic;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;

namespace Diag.Collect.Products.Win.Sep.Agent.LogUi
{
    /// <summary>
    /// Current UI state for Endpoint protection agent logging.
    /// </summary>
    public class EpAgentUiState : LoggingUiState
    {
        /// <summary>
        /// Display text for the Client Management debug level; SmcDebugLevelIndex indexes this
        /// list, so it must stay in 0..3 or the summary throws.
        /// </summary>
        public List<string> SmcDebugLevel { get; } = new List<string>() { "0 - None", "2 - System Debugger", "4 - Transaction Logs", "6 - All"};
        /// <summary>
        /// Display text for the Client Management log level, indexed by SmcLogLevelIndex in 0..3.
        /// </summary>
        public List<string> SmcLogLevel { get; } = new List<string>() { "0 - Debug", "1 - Info", "2 - Warning", "3 - Fatal" };
        /// <summary>
        /// Display text for the Communication Module level, indexed by SmcComLogLevelIndex in 0..4;
        /// entry 0 is "1 - Debug", so index and level differ by one.
        /// </summary>
        public List<string> SmcComLogLevel { get; } = new List<string>() { "1 - Debug", "2 - Info", "3 - Warning", "4 - Error", "5 - Fatal" };
        /// <summary>
        /// Agent log setting used when AgentLogLevelIndex is 0, and the value SetDefault writes
        /// directly.
        /// </summary>
        public const string AgentLogLevelAll = "L X ALL";
        /// <summary>
        /// Display text for AgentLogLevelIndex in 0..4; at 4 the user types AgentLogLevel.
        /// </summary>
        public List<string> AgentLogLevels { get; } = new List<string>() { AgentLogLevelAll, "1", "2", "3", "Custom" };

        /// <summary>
        /// True when any ETW trace type is chosen or any of the main logging switches is on.
        /// </summary>
        public override bool IsLoggingEnabled => CheckIfLogging();
        public override string LoggingUiAsStr => GetAsString();

        /// <summary>
        /// Model of the Etw provider logging UI.
        /// </summary>
        [Reactive]
        public EtwTrace EtwTrace { get; set; }

        #region Client Management

        /// <summary>
        /// Client Management Logging
        /// </summary>
        [Reactive]
        public bool IsSmcLogging { get; set; }

        /// <summary>
        /// Client Management Debug Level.
        /// </summary>
        [Reactive]
        public int SmcDebugLevelIndex { get; set; }

        /// <summary>
        /// Client Management Log Level
        /// </summary>
        [Reactive]
        public int SmcLogLevelIndex { get; set; }

        /// <summary>
        /// Client Management Max Log File Size in KB.
        /// </summary>
        [Reactive]
        public uint? SmcLogFileSizeKb { get; set; }
        #endregion

        #region SMC Communication
        /// <summary>
        /// If true, should display the Sylink Communication Logging Menu item.
        /// If false, should display the Communication Module Logging menu items.
        /// Sylink Communication Logging and Communication Module Logging are mutually exclusive 
        /// </summary>
        [Reactive]
        public bool IsSmcSylinkVisible { get; set; }

        /// <summary>
        /// Sylink Communication Logging.
        /// </summary>
        [Reactive]
        public bool IsSmcSylinkLogging { get; set; }

        /// <summary>
        /// Communication Module Logging.
        /// </summary>
        [Reactive]
        public bool IsSmcComLogging { get; set; }

        /// <summary>
        /// Communication Module Logging Level.
        /// </summary>
        [Reactive]
        public int SmcComLogLevelIndex { get; set; }

        /// <summary>
        /// Max Log file size in MB when enabling Communication Module Logging.
        /// </summary>
        [Reactive]
        public uint? SmcComLogFileSizeMb { get; set; }
        #endregion

        #region Network Access Control (SNAC/TSE)
        /// <summary>
        /// Network Access Control Inspection Logging.
        /// </summary>
        [Reactive]
        public bool IsSmcTseLogging { get; set; }
        #endregion

        #region EAP 802.1x
        /// <summary>
        /// 802.1x Logging.
        /// </summary>
        [Reactive]
        public bool IsSmcEapLogging { get; set; }
        #endregion

        #region Agent Logging
        /// <summary>
        /// Endpoint Protection Agent Logging
        /// </summary>
        [Reactive]
        public bool IsAgentLogging { get; set; }

        /// <summary>
        /// Required for Agent Logging
        /// </summary>
        [Reactive]
        public int AgentLogLevelIndex { get; set; }

        /// <summary>
        /// Required for Agent Logging
        /// </summary>
        [Reactive]
        public bool IsAgentLogLevelReadOnly { get; set; }

        /// <summary>
        /// Required for Agent Logging
        /// </summary>
        [Reactive]
        public bool IsAgentLogLevelEnabled { get; set; }

        /// <summary>
        /// Required for Agent Logging
        /// </summary>
        [Reactive]
        public string AgentLogLevel { get; set; }
        #endregion

        #region Web and Cloud Access protection (NTR/ACT)
        /// <summary>
        /// Web and Cloud Access protection Logging.
        /// </summary>
        [Reactive]
        public bool IsNtrLogging { get; set; }

        /// <summary>
        /// Informs the UI if NTR/ACT is installed.
        /// If true, show the checkbox for IsNtrLogging
        /// </summary>
        [Reactive]
        public bool IsNtrLoggingInstalled { get; set; }
        #endregion

        /// <summary>
        /// Keeps the agent level fields in step with the selected index, so setting
        /// AgentLogLevelIndex alone is enough for indexes 0 to 3.
        /// </summary>
        public EpAgentUiState()
        {
            this.WhenPropertyChanged(p => p.AgentLogLevelIndex)
                .Subscribe(p =>
                {
                    // Indexes 0 to 3 give a fixed level, so the text box is read only; index 4
                    // lets the user type AgentLogLevel.
                    IsAgentLogLevelReadOnly = AgentLogLevelIndex < 4;
                    IsAgentLogLevelEnabled = AgentLogLevelIndex == 4;

                    switch (AgentLogLevelIndex)
                    {
                        // Index 0 maps to the all-levels string; indexes 1 to 3 map to their own
                        // number, for example index 2 gives "2".
                        case 0: AgentLogLevel = AgentLogLevelAll; break;
                        case 1: case 2: case 3:
                            AgentLogLevel = $"{AgentLogLevelIndex}";
                            break;
                        // Index 4 and above leave AgentLogLevel as last set, keeping the user's
                        // typed value.
                        default:
                            break;
                    }
                });
        }

        /// <summary>
        /// Initializes all data without touching any StateItem states.
        /// </summary>
        public EpAgentUiState InitForUi(string componentTitle, string componentShortname,
            bool isSylinkComm, bool isNtrInstalled)
        {
            // Title and visibility flags must be set before SetDefault, which reads
            // IsSmcSylinkVisible and IsNtrLoggingInstalled.
            ComponentTitle = componentTitle;
            ComponentShortname = componentShortname;
            IsSmcSylinkVisible = isSylinkComm;
            IsNtrLoggingInstalled = isNtrInstalled;
            SetDefault();
            return this;
        }

        /// <summary>
        /// Clones the current state to a new performing a deep copy clone
        /// so changes do not affect the source.
        /// </summary>
        public EpAgentUiState Clone()
        {
            // The new instance has its own subscription, so the agent level fields are listed
            // again after AgentLogLevelIndex and end up as copied. EtwTrace and AgentLogLevel must
            // not be null here, or the copy throws.
            return new EpAgentUiState()
            {
                ComponentTitle = ComponentTitle,
                ComponentShortname = ComponentShortname,
                EtwTrace = EtwTrace.Clone(),
                IsSmcLogging = IsSmcLogging,
                SmcDebugLevelIndex = SmcDebugLevelIndex,
                SmcLogLevelIndex = SmcLogLevelIndex,
                SmcLogFileSizeKb = SmcLogFileSizeKb,
                IsSmcSylinkVisible = IsSmcSylinkVisible,
                IsSmcSylinkLogging = IsSmcSylinkLogging,
                IsSmcComLogging = IsSmcComLogging,
                SmcComLogLevelIndex = SmcComLogLevelIndex,
                SmcComLogFileSizeMb = SmcComLogFileSizeMb,
                IsSmcTseLogging = IsSmcTseLogging,
                IsSmcEapLogging = IsSmcEapLogging,
                IsAgentLogging = IsAgentLogging,
                AgentLogLevelIndex = AgentLogLevelIndex,
                IsAgentLogLevelReadOnly = IsAgentLogLevelReadOnly,
                IsAgentLogLevelEnabled = IsAgentLogLevelEnabled,
                AgentLogLevel = string.Copy(AgentLogLevel),
                IsNtrLogging = IsNtrLogging,
                IsNtrLoggingInstalled = IsNtrLoggingInstalled,
            };
        }

        /// <summary>
        /// Turns off every logging switch, but levels, sizes and IsSmcComLogging are left as they
        /// were.
        /// </summary>
        public void SetDisabled()
        {
            IsSmcLogging = false;
            IsAgentLogging = false;
            IsSmcTseLogging = false;
            IsSmcSylinkLogging = false;
            IsSmcEapLogging = false;
            IsNtrLogging = false;
        }

        /// <summary>
        /// Standard preset. It depends on IsSmcSylinkVisible and IsNtrLoggingInstalled, so set
        /// these first through InitForUi.
        /// </summary>
        public void SetDefault()
        {
            SetClientMangementDefault();
            SetClientManagementCommunicationDefault();

            IsSmcTseLogging = true;
            IsSmcEapLogging = false;
            IsAgentLogging = true;

            // Set in full even though the index subscription does the same, so the fields are
            // right if the index was already 0 and no change fires.
            AgentLogLevelIndex = 0;
            IsAgentLogLevelReadOnly = true;
            IsAgentLogLevelEnabled = false;
            AgentLogLevel = AgentLogLevelAll;

            // Network traffic capture is on by default only where the component is installed.
            IsNtrLogging = IsNtrLoggingInstalled;
        }

        /// <summary>
        /// Turns off only the main switches; TSE, EAP and communication settings keep their values
        /// for the reboot trace preset.
        /// </summary>
        public void SetWppOnly()
        {
            IsSmcLogging = false;
            IsAgentLogging = false;
            IsNtrLogging = false;
        }

        /// <summary>
        /// Keeps Client Management and its communication logging on, and turns off all other
        /// logging.
        /// </summary>
        public void SetCommunicationsOnly()
        {
            SetClientMangementDefault();
            SetClientManagementCommunicationDefault();

            IsSmcTseLogging = false;
            IsSmcEapLogging = false;
            IsAgentLogging = false;
            IsNtrLogging = false;
        }

        private void SetClientMangementDefault()
        {
            IsSmcLogging = true;
            SmcDebugLevelIndex = 0;
            SmcLogLevelIndex = 0;
            // 50000 KB is about 49 MB, the default Client Management file size limit.
            SmcLogFileSizeKb = (uint)50000;
        }

        /// <summary>
        /// Sylink and the Communication Module are mutually exclusive, so only the visible one is
        /// switched on; the hidden one's values are not changed.
        /// </summary>
        private void SetClientManagementCommunicationDefault()
        {
            if (IsSmcSylinkVisible)
            {
                IsSmcSylinkLogging = true;
            }
            else
            {
                IsSmcComLogging = true;
                SmcComLogLevelIndex = 0;
                // 250 MB default size limit for Communication Module logging.
                SmcComLogFileSizeMb = (uint)250;
            }
        }

        private bool CheckIfLogging()
        {
            // Any ETW trace type counts as logging, even when every other switch is off.
            if (EtwTrace.Type != EtwTrace.TraceType.Disabled)
            {
                return true;
            }

            return IsSmcLogging || IsAgentLogging || IsNtrLogging;
        }

        private string GetAsString()
        {
            var str = CreateStringBuilder();

            str.AppendLine($"Management Client Logging: {IsEnabledStr(IsSmcLogging)}");
            if (IsSmcLogging)
            {
                AddSmcLoggingOptions(str);
            }
            str.AppendLine();

            str.AppendLine($"Agent Logging: {IsEnabledStr(IsAgentLogging)}");
            if (IsAgentLogging)
            {
                str.AppendLine($"    Settings: {AgentLogLevel}");
            }
            str.AppendLine();

            // Network traffic capture is listed only where it is installed, so its flag is not
            // shown when it has no effect.
            string ntrInstallStr = IsNtrLoggingInstalled ? "Installed" : "Not Installed";
            str.AppendLine($"Web and Cloud Access Protection: {ntrInstallStr}");
            if (IsNtrLoggingInstalled)
            {
                str.AppendLine($"    Capture Network Traffic: {IsEnabledStr(IsNtrLogging)}");
            }
            str.AppendLine();

            str.AppendLine(EtwTrace.LogUiAsStr);

            return str.ToString();
        }

        private void AddSmcLoggingOptions(StringBuilder str)
        {
            str.AppendLine($"    Debug Level: {SmcDebugLevel[SmcDebugLevelIndex]}");
            str.AppendLine($"    Log Level: {SmcLogLevel[SmcLogLevelIndex]}");
            // A null size is shown as 0.
            str.AppendLine($"    Log File Size (KB): {SmcLogFileSizeKb ?? 0}");
            if (IsSmcSylinkVisible)
            {
                str.AppendLine($"    Sylink Communication Logging: {IsEnabledStr(IsSmcSylinkLogging)}");
            }
            else
            {
                str.AppendLine($"    Communication Module Logging: {IsEnabledStr(IsSmcComLogging)}");
                if (IsSmcComLogging)
                {
                    // Throws if SmcComLogLevelIndex is outside 0..4.
                    str.AppendLine($"        Log Level: {SmcComLogLevel[SmcComLogLevelIndex]}");
                    str.AppendLine($"        Log File Size (MB): {SmcComLogFileSizeMb ?? 0}");
                }
            }

            str.AppendLine($"    TSE Logging: {IsEnabledStr(IsSmcTseLogging)}");
            str.AppendLine($"    EAP 802.1x Logging: {IsEnabledStr(IsSmcEapLogging)}");
        }

        private string IsEnabledStr(bool isEnabled) => isEnabled ? "Enabled" : "Disabled";
    }
}
