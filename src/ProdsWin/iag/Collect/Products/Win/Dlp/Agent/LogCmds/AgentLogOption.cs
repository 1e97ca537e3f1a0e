/*
 * Turns the agent UI state's pipe-separated settings output into option rows that pair each
 * setting's current value with its debug value. Create keeps only lines with exactly four fields,
 * read as table, field, type and current value. GetDebugValue then picks the debug value by the
 * joined table and field name.
 */
using System;
using System.Collections.Generic;
using Diag.Collect.Products.Win.Dlp.Agent.LogUi;

namespace Diag.Collect.Products.Win.Dlp.Agent.LogCmds
{
    class AgentLogOption
    {
        const string LoggingObfuscate = "Logging.Obfuscate";
        const string LoggerStatusIsDefaultLogLevelChanged = "LoggerStatus.IsDefaultLogLevelChanged";
        const string LogLevelDefaultLevel = "LogLevel.DefaultLevel";
        const string LoggingMaxFiles = "Logging.MaxFiles";
        const string LoggingMaxFileSizeBytes = "Logging.MaxFileSizeBytes";
        public string TableField { get; set; }
        public string CurrentValue { get; set; }

        public string DebugValue { get; set; }

        public string ValueType { get; set; }
        public static List<AgentLogOption> Create(DlpAgentUiState state)
        {
            List<AgentLogOption> options = new List<AgentLogOption>();
            foreach (string line in state.Output)
            {
                AgentLogOption option = new AgentLogOption();
                string[] fields = line.Split('|');
                // Lines with more or fewer than four fields, including one whose value itself
                // contains a pipe, are dropped without a log. For example, Logging|MaxFiles|int|10
                // gives TableField Logging.MaxFiles, ValueType int and CurrentValue 10.
                if (fields.Length == 4)
                {
                    option.TableField = fields[0] + "." + fields[1];
                    option.CurrentValue = fields[3];
                    option.ValueType = fields[2];
                    option.DebugValue = GetDebugValue(option.TableField, state);
                    options.Add(option);

                }
            }

            return options;
        }
        static string GetDebugValue(string fieldName, DlpAgentUiState state)
        {
            // Matching is exact and case-sensitive; names not listed get an empty debug value.
            switch (fieldName)
            {
                case LoggingObfuscate:
                    return "0";
                case LoggerStatusIsDefaultLogLevelChanged:
                    return "1";
                case LogLevelDefaultLevel:
                    return state.LogLevelDefaultLevel;
                case LoggingMaxFiles:
                    return state.LoggingMaxFiles.ToString();
                case LoggingMaxFileSizeBytes:
                    return state.LoggingMaxFileSizeBytes.ToString();
                default:
                    return string.Empty; 
            }
        }
    }
}
