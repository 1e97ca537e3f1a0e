/*
 * Builds the CSAPI logging action by delegating log-file setup to Spe9LogFile instead of setting
 * environment variables. When CSAPI is off, it adds a disable action holding only a DoDisable
 * log-file command. When CSAPI is on, it adds a log-file command staged across reboot, enable and
 * disable, followed by an archive command. That archive command collects the folder of the
 * configured log file during DoDisable.
 */
using Diag.Collect.LogProd;
using Diag.Database.Models.DalreLin;
using static Diag.FamilyName;
using Diag.Lib;
using static Diag.ProductName;
using Diag.Script;
using System.Collections.Generic;
using System.IO;

namespace Diag.Collect.Products.Win.Pe.Server.LogUi
{
    class LogProdActions9
    {
        PeServerUiState _peServerUiState;

        public LogProdActions9(PeServerUiState peServerUiState)
        {
            _peServerUiState = peServerUiState;
        }

        internal void AddCsapi(List<LogAction> logActions, UserData userData)
        {
            var cmds = new List<ILogCmd>();
            var name = "CSAPI";

            // The disabled action uses the .CSAPI.Disabled id, while the enabled one below uses
            // .CSAPI.Logging.
            if (!_peServerUiState.IsCsapiEnabled)
            {
                var name2 = $"Disable {name} Logging";
                var guid2 = $"{ProductShortName.SpeServer}.CSAPI.Disabled";
                var logFile2 = Spe9LogFile.Create(SdLogCmd.Enums.StageType.DoDisable, name2, _peServerUiState, userData);
                cmds.Add(logFile2);
                Spe9LogFileMonitor.Create(SdLogCmd.Enums.StageType.DoDisable, name2, userData);
                logActions.Add(new LogAction(ProductName.ProductShortName.SpeServer, guid2, name2, cmds));
                return;
            }

            var name1 = $"{name} Logging";
            // The enabled action's id ends in .CSAPI.Logging, unlike the <SpeServer>.CSAPI id used
            // in LogProdActions8.
            var guid1 = $"{ProductShortName.SpeServer}.{name}.Logging";
            var logFile = Spe9LogFile.Create(SdLogCmd.Enums.StageType.PostRebootWithEnableAndDisable, name1, _peServerUiState, userData);
            cmds.Add(logFile);

            var view = new ViewArchiveGroups
            {
                Groups = new List<string> { $"{ProductShortName.SpeServer}.CsapiTrace"},
                ViewType = SdViewType.ArchiveGroups,
                Path = @"Applications\Protection Engine\Server\Files\Product Logging\CSAPI"
            }.AsSdView();

            // The collected folder follows wherever Spe9LogFile placed the log; for example, a
            // LogToFile of D:\logs\csapi.log gives D:\logs.
            string pathToDir = Path.GetDirectoryName(logFile.LogToFile);
            // Unlike LogProdActions8, the archive subfolder is named after the product short name,
            // not the family short name.
            var archiveDir = $@"{SdFileTempFolder.TraceSessions}\{ProductName.ProductShortName.SpeServer}";
            var arch = new ArchiveDirCmd(SdLogCmd.Enums.StageType.DoDisable, $"Collect {name} logging file(s)")
            {
                ArchiveFormat = SdArchiveFormat.SyvenorSasGzip,
                Dir = pathToDir,
                ArchiveDir = archiveDir,
                ArchiveGroups = new List<string> { $"{ProductShortName.SpeServer}.CsapiTrace"},
                ProductShortName = ProductName.ProductShortName.SpeServer,
                RealmObjects = new List<Database.IRealmObjectCache> { view }
            };
            cmds.Add(arch);

            logActions.Add(new LogAction(ProductName.ProductShortName.SpeServer, guid1, name1, cmds));
        }
    }
}
