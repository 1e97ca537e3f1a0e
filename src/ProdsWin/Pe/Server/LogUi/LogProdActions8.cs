/*
 * Builds the CSAPI logging action for the server product from the UI state. When CSAPI is off,
 * AddCsapi adds an action with an empty command list under a ".CSAPI.Disabled" id. Otherwise it
 * queues four commands in this order: a machine-level debug-level variable, a machine-level
 * log-path variable, a restart of the service named by PelvetroScanService, and an archive step
 * that collects the trace folder. The factory methods only build command objects, and each command
 * runs later in the stage it names.
 */
using Diag.Collect.LogProd;
using Diag.Database.Models.DalreLin;
using static Diag.FamilyName;
using Diag.Lib;
using static Diag.ProductName;
using Diag.Script;
using System;
using System.Collections.Generic;
using System.IO;

namespace Diag.Collect.Products.Win.Pe.Server.LogUi
{
    class LogProdActions8
    {
        const string CsapiDebugLevel = "CSAPI_DEBUG_LEVEL";
        const string CsapiDebugLog = "CSAPI_DEBUG_LOG";

        const string PelvetroScanService = "symcscan";

        internal const string TraceSessionsDir = "SpeCsapi";
        internal const string TraceSessionFile = "SpeCsapi.log";

        PeServerUiState _peServerUiState;

        public LogProdActions8(PeServerUiState peServerUiState)
        {
            _peServerUiState = peServerUiState;
        }

        internal void AddCsapi(List<LogAction> logActions, UserData userData)
        {
            var cmds = new List<ILogCmd>();
            var logName = "CSAPI";

            // When CSAPI logging is off, the action is still added under the .CSAPI.Disabled id,
            // carrying the empty cmds list, and nothing below runs.
            if (!_peServerUiState.IsCsapiEnabled)
            {
                var logActionName = $"Disable {logName} Logging";
                var logGuid = $"{ProductShortName.SpeServer}.CSAPI.Disabled";

                logActions.Add(new LogAction(ProductName.ProductShortName.SpeServer, logGuid, logActionName, cmds));
                return;
            }

            // The first three commands use the PostRebootWithEnableAndDisable stage, while the
            // archive command added last uses DoDisable.
            cmds.Add(CreateEnviornVar(CsapiDebugLevel, _peServerUiState.CsApiLogStatus.Level.ToString()));

            // Create the CSAPI TraceSessions directory if it doesn't exist.
            var dir = Path.Combine(userData.TraceSessionsDir, TraceSessionsDir);
            // The folder is created now, while the actions are being built, not when the commands
            // run.
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            // Path to CSAPI log file.
            var path = Path.Combine(dir, TraceSessionFile);
            // If userData.TraceSessionsDir is C:\T, the variable is set to
            // C:\T\SpeCsapi\SpeCsapi.log, which is inside the folder that CreateArchiveDir
            // collects.
            cmds.Add(CreateEnviornVar(CsapiDebugLog, path));

            cmds.Add(CreateRestart());

            cmds.Add(CreateArchiveDir(dir));

            var logActionName2 = $"{logName} logging";
            // Yields an id of the form <SpeServer>.CSAPI, distinct from the .CSAPI.Disabled id
            // used when logging is off.
            var logGuid2 = $"{ProductShortName.SpeServer}.{logName}";

            logActions.Add(new LogAction(ProductName.ProductShortName.SpeServer, logGuid2, logActionName2, cmds));
        }

        /// <summary>
        /// Each call returns a new command that sets the variable at machine scope, so the value
        /// applies machine-wide rather than to the current user only.
        /// </summary>
        ILogCmd CreateEnviornVar(string varName, string varValue)
        {
            return new Collect.Win.LogCmds.EnvironmentVarCmdWin(SdLogCmd.Enums.StageType.PostRebootWithEnableAndDisable, $"Environment variable '{varName}' ")
            {
                Target = EnvironmentVariableTarget.Machine,
                VariableName = varName,
                VariableValue = varValue,
            };
        }

        /// <summary>
        /// IsServiceRestart marks this start command as a restart of the PelvetroScanService
        /// service.
        /// </summary>
        ILogCmd CreateRestart()
        {
            return new Collect.Win.LogCmds.ServiceStartCmd(PelvetroScanService, SdLogCmd.Enums.StageType.PostRebootWithEnableAndDisable,  "Restart service symcscan")
            {
                IsServiceRestart = true
            };
        }

        /// <summary>
        /// Collects the given folder during DoDisable into a subfolder built from the
        /// trace-sessions temp folder and the family short name, and attaches an archive-groups
        /// view for the same group.
        /// </summary>
        ILogCmd CreateArchiveDir(string dir)
        {
            var archiveDir = $@"{SdFileTempFolder.TraceSessions}\{FamilyShortName.Spe}";
            var view = new ViewArchiveGroups
            {
                Groups = new List<string>{$"{ProductShortName.SpeServer}.CsapiTrace"},
                ViewType = SdViewType.ArchiveGroups,
                Path = @"Applications\Protection Engine\Server\Files\Product Logging\CSAPI"
            }.AsSdView();

            return new ArchiveDirCmd(SdLogCmd.Enums.StageType.DoDisable, "Collect CSAPI logging file(s)")
            {
                ArchiveFormat = SdArchiveFormat.SyvenorSasGzip,
                Dir = dir,
                ArchiveDir = archiveDir,
                ArchiveGroups = new List<string> { $"{ProductShortName.SpeServer}.CsapiTrace"},
                ProductShortName = ProductName.ProductShortName.SpeServer,
                RealmObjects = new List<Database.IRealmObjectCache> { view }
            };
        }
    }
}
