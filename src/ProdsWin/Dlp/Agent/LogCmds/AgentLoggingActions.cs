/*
 * Turns the agent logging options held in a DlpAgentUiState into LogAction entries. Each entry
 * carries the product, an action name built from the product short name, a display title and its
 * log commands. Create reads the UI state when it is called, so options changed after construction
 * still count. Debug-string capture, network trace and agent logging are checked in that order,
 * which is also the order of the returned list. The debug-string command carries a grid view over
 * captured WinOutputDebug rows, defined in the Sql region below.
 */
using System.Collections.Generic;
using Diag.Collect.LogProd;
using Diag.Collect.Products.Win.Dlp.Agent.LogUi;
using static Diag.ProductName;
using Diag.Script;
using Seltabex.Database;
using Diag.Database;
using Diag.Database.Models.Win;
using Diag.Collect.Win.LogCmds;

namespace Diag.Collect.Products.Win.Dlp.Agent.LogCmds
{
    internal class AgentLoggingActions
    {
        private DlpAgentUiState _dlpAgentUiState;
        private ProductShortName _productShortName;

        internal AgentLoggingActions(DlpAgentUiState dlpAgentUiState)
        {
            _dlpAgentUiState = dlpAgentUiState;
            // Fixed to DlpAgent. It prefixes every action and view name, so the debug-string
            // action is named "DlpAgent.DebugStrings".
            _productShortName = ProductShortName.DlpAgent;
        }

        /// <summary>
        /// Each enabled UI option adds one independent LogAction; if no option is enabled, the list
        /// is empty.
        /// </summary>
        internal List<LogAction> Create(UserData userData)
        {
            var logActions = new List<LogAction>();

            if (_dlpAgentUiState.IsAgentDebugStrings)
            {
                var cmds = new List<ILogCmd>
                {
                    new DebugStringsCmd(Diag.Database.Models.DalreLin.SdLogCmd.Enums.StageType.PostRebootWithEnableAndDisable, "Win API OutputDebugString")
                    {
                        // The view name nests under the logging action, giving
                        // "DlpAgent.Logging.DebugStrings".
                        SdView = DebugStrings.AsSdView($"{_productShortName}.Logging.DebugStrings")
                    }
                };
                var name = $"{_productShortName}.DebugStrings";
                logActions.Add(new LogAction(_productShortName, name, "Windows OutputDebugString", cmds));
            }

            if (_dlpAgentUiState.IsEtw)
            {
                // Network trace commands are built from userData alone; the UI state only switches
                // them on.
                var cmds = new NetworkTrace(userData).CreateCmds();
                var name = $"{_productShortName}.NetworkTrace";
                logActions.Add(new LogAction(_productShortName, name, "Network Trace", cmds));
            }

            // Agent logging needs a valid tools password because the settings scripts and the
            // shutdown tool are both run with it.
            if (_dlpAgentUiState.IsToolsPasswordValid && _dlpAgentUiState.IsLogFileSettings)
            {
                // Unlike the other two actions, these commands are built with the UI state as well
                // as userData.
                var cmds = new AgentLogging(userData, _dlpAgentUiState).Create();
                var name = $"{_productShortName}.Logging";
                logActions.Add(new LogAction(_productShortName, name, "Agent Logging", cmds));
            }

            return logActions;
        }

        #region Sql

        /// <summary>
        /// A new grid definition is built on every access, showing captured OutputDebugString rows.
        /// </summary>
        private ViewDbDataGrid DebugStrings => 
            new ViewDbDataGrid(@"Applications\Data Loss Prevention\Agent\Files\Product Logging\Debug Strings")
            {
                DbQuery = new DbRealmQuery( typeof(WinOutputDebug))
                {
                    Columns = new List<DbColumn>
                    {
                        new DbColumn(nameof(WinOutputDebug.Pid)),
                        new DbColumn(nameof(WinOutputDebug.Process)),
                        new DbColumn(nameof(WinOutputDebug.WindowsTitle)),
                        new DbColumn(nameof(WinOutputDebug.Message)),
                    },
                }
            };

        #endregion Sql
    }
};
