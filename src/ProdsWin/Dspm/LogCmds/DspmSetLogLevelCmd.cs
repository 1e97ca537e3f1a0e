/*
 * Sets the data_security log level through agentcli, switching between FINEST and INFO as a log
 * command that the attribute registers for JSON serialization under its full type name. OnLogRun
 * picks the level from the stage flags and finds agentcli.exe in the install directory recorded
 * for the platform's bitness. It then records the planned change and runs the tool with a
 * five-minute limit. Each failure sets an Error status and message; the message is also copied to
 * OutputFull, except when an exception is caught.
 */
using Diag.Collect;
using Diag.Collect.LogProd;
using Diag.Collect.Win;
using Diag.Collect.Win.Api;
using Diag.Collect.Win.LogCmds;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using static Diag.ProductName;
using Microsoft.Win32;
using System;
using System.IO;

namespace Diag.Collect.Products.Win.Dspm.LogCmds
{
	[SdJsonDerivedTypeAttribute(typeof(DspmSetLogLevelCmd), "Diag.Collect.Products.Win.Dspm.LogCmds.DspmSetLogLevelCmd", typeof(ILogCmd))]
	public class DspmSetLogLevelCmd : LogCmdWin, IHasSdJsonDerivedType
	{
		private const string EnableLevel = "FINEST";
		private const string DisableLevel = "INFO";
		private const string AgentCliExe = "agentcli.exe";
		private const int CommandTimeoutMinutes = 5;

		public override string LogCmdName => "DspmSetLogLevel";

		public DspmSetLogLevelCmd() : base(SdLogCmd.Enums.StageType.DoDisable | SdLogCmd.Enums.StageType.Enable, "Set Data Security log level via agentcli")
		{
		}

		protected override void OnLogRun(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd)
		{
			try
			{
				// Any stage that has the Enable flag uses FINEST; a stage with only DoDisable uses
				// INFO.
				bool doEnable = cmdStatus.Stage.HasFlag(SdLogCmd.Enums.StageType.Enable);
				string logLevel = doEnable ? EnableLevel : DisableLevel;

				// Chooses the 64-bit or the 32-bit install directory entry by the platform id.
				string installDirKey = cmdStatus.UserData.DbConfig.PlatformId.IsWin64()
					? "Esa.Dir.INSTALLDIR64"
					: "Esa.Dir.INSTALLDIR32";

				string endpointDspmBinDir;
				if (!cmdStatus.UserData.SdMaps.TryFindValue(installDirKey, out endpointDspmBinDir) || !Directory.Exists(endpointDspmBinDir))
				{
					cmdStatus.Status = SdLogCmd.Enums.StatusType.Error;
					cmdStatus.Error = $"agentcli.exe directory not found (SdMap: {installDirKey})";
					sdLogCmd.OutputFull = cmdStatus.Error;
					return;
				}

				string agentCliPath = Path.Combine(endpointDspmBinDir, AgentCliExe);
				if (!File.Exists(agentCliPath))
				{
					cmdStatus.Status = SdLogCmd.Enums.StatusType.Error;
					cmdStatus.Error = $"agentcli.exe not found at {agentCliPath}";
					sdLogCmd.OutputFull = cmdStatus.Error;
					return;
				}

				string cliArgs = $"data_security setloglevel {logLevel}";
				// Change is set before the run, so it is recorded even when agentcli then fails.
				sdLogCmd.Change = $"{(doEnable ? "Enable" : "Disable")} Data Security logging: '{agentCliPath}' {cliArgs}";

				UpdateDescription($"Setting Data Security log level to {logLevel}", cmdStatus.IsSilent);
				// Five minutes is 300,000 ms.
				int timeoutMs = (int)TimeSpan.FromMinutes(CommandTimeoutMinutes).TotalMilliseconds;
				Collect.Win.Api.CommandResult cmdResult = CommandRunner.RunCommand(agentCliPath, cliArgs, timeoutMs);

				if (!cmdResult.IsSuccess)
				{
					cmdStatus.Status = SdLogCmd.Enums.StatusType.Error;
					// Both the error and the output streams are put into the error text.
					cmdStatus.Error = $"agentcli failed (ExitCode: {cmdResult.ExitCode}): {cmdResult.StandardError} {cmdResult.StandardOutput}";
					sdLogCmd.OutputFull = cmdStatus.Error;
					return;
				}

				cmdStatus.Status = SdLogCmd.Enums.StatusType.Ok;
				sdLogCmd.OutputFull = cmdResult.StandardOutput;
			}
			catch (Exception ex)
			{
				LogFile.Current.Write(ex);
				cmdStatus.Status = SdLogCmd.Enums.StatusType.Error;
				cmdStatus.Error = ex.Message;
			}
		}
	}
}
