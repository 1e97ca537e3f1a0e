/*
 * Turns the console's logging dialog state into the list of log actions to run; the list holds one
 * action with one SpeConsoleLogFile command.
 */
using System.Collections.Generic;
using Diag.Collect.LogProd;
using static Diag.Database.Models.DalreLin.SdLogCmd;

namespace Diag.Collect.Products.Win.Pe.Console.LogUi
{
    internal class SpeConsoleLogProdActions
    {
        private SpeConsoleUiState _speConsoleUiState;

        public SpeConsoleLogProdActions(SpeConsoleUiState speConsoleUiState)
        {
            _speConsoleUiState = speConsoleUiState;
        }

        public List<LogAction> Create(UserData userData)
        {

            var actions = new List<LogAction>();
            var actionCmds = new List<ILogCmd>();

            // With debug logging off, the action uses the Disable stage, so the command writes
            // info levels. The state must not be null, because this line reads it.
            if (!_speConsoleUiState.IsDebugLogging)
            {
                const string title = "Disable Logging";
                var workspace = $"{ProductName.ProductShortName.SpeConsole}.Disabled";
                var file = SpeConsoleLogFile.Create(Enums.StageType.Disable, title, userData);
                actionCmds.Add(file);
                actions.Add(new LogAction(ProductName.ProductShortName.SpeConsole, workspace, title, actionCmds));
                return actions;
            }
            // With debug logging on, the stage is PostRebootWithEnableAndDisable and the workspace
            // name ends in .Logging instead of .Disabled.
            const string title1 = "Logging";
            var workspace1 = $"{ProductName.ProductShortName.SpeConsole}.Logging";
            var file1 = SpeConsoleLogFile.Create(Enums.StageType.PostRebootWithEnableAndDisable, title1, userData);
            actionCmds.Add(file1);
            actions.Add(new LogAction(ProductName.ProductShortName.SpeConsole, workspace1, title1, actionCmds));
            return actions;
        }
    }
}
