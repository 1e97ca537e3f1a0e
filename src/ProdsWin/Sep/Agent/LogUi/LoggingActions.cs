/*
 * Turns the agent logging UI state into a list of LogAction entries, each a named group of log
 * commands. Create fixes the order: the ETW trace's own actions, then Management Client settings,
 * then network trace, then an extra WPP trace when NTR is selected in the ETW list. Management
 * Client settings are registry writes in the PostRebootWithEnableAndDisable stage under the Smc
 * key. The redirected 32-bit view is used when the client type carries the
 * Managed32For64BitWindows flag. A failed path lookup does not throw; it sets Error and adds a
 * ConfigErrorCmd in place of the Sylink commands.
 */
using System;
using System.Collections.Generic;
using Diag.Collect.LogProd;
using Diag.Collect.Products.Win.Sep.Agent.Config;
using Diag.Collect.Win.LogCmds;
using Diag.Collect.Win.Lib;
using static Diag.Collect.Win.Lib.EtwTrace;
using Diag.Collect.Win.Api.Registry;
using Diag.Collect.Products.Win.Wss;
using static Diag.Database.Models.Sep.SepAgentConfig.Enums;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using static Diag.ProductName;

namespace Diag.Collect.Products.Win.Sep.Agent.LogUi
{
	internal class LoggingActions
	{
		private EpAgentUiState _epAgentUiState;

		private ClientType _clientType;

		private ProductShortName _productShortName;

		/// <summary>
		/// Error is set only by AddCommCmds, so IsError reflects something only after Create has
		/// run.
		/// </summary>
		public bool IsError => !Error.IsNullOrEmpty();

		public string? Error { get; private set; }

		public LoggingActions(EpAgentUiState epAgentUiState, ClientType clientType)
		{
			_epAgentUiState = epAgentUiState;
			_clientType = clientType;
			_productShortName = ProductShortName.SepAgent;
		}

		/// <summary>
		/// Builds a new list on each call, but Error is never cleared, so a failure from an earlier
		/// call stays visible.
		/// </summary>
		public List<LogAction> Create(UserData userData)
		{
			List<LogAction> list = new List<LogAction>();
			_epAgentUiState.EtwTrace.AddLogActions(list, _productShortName, _epAgentUiState.ComponentTitle);
			AddManagementClient(list, userData);
			AddNtr(list, userData);
			AddNtrWpp(list);
			return list;
		}

		private void AddManagementClient(List<LogAction> logActions, UserData userData)
		{
			List<ILogCmd> list = new List<ILogCmd>();
			string title = "Management Client";
			// With Management Client logging off, an action with a .Disabled suffix and an empty
			// command list is still added rather than nothing.
			if (!_epAgentUiState.IsSmcLogging)
			{
				string disabledPurpose = "Disable " + title + " Logging";
				string actionName = $"{_productShortName}.ManagementClient.Disabled";
				logActions.Add(new LogAction(_productShortName, actionName, disabledPurpose, list));
				return;
			}
			SdLogCmd.Enums.StageType stageType = SdLogCmd.Enums.StageType.PostRebootWithEnableAndDisable;
			OsRedirection osRedirection = (_clientType.HasFlag(ClientType.Managed32For64BitWindows) ? OsRedirection.Sys32Redirected : OsRedirection.System32);
			// IsSmcLogging is already true past the return above, so this writes 1.
			int smcDebugLogOn = (_epAgentUiState.IsSmcLogging ? 1 : 0);
			RegValueCmd item = new RegValueCmd("HKEY_LOCAL_MACHINE\\SOFTWARE\\Alvovio\\Alvovio Endpoint Protection\\Smc", osRedirection, new RegDword("smc_debuglog_on", smcDebugLogOn), stageType, title + " Logging");
			list.Add(item);
			list.Add(new RegValueCmd("HKEY_LOCAL_MACHINE\\SOFTWARE\\Alvovio\\Alvovio Endpoint Protection\\Smc", osRedirection, new RegDword("smc_debug_level", GetSmcDebugLevel()), stageType, title + " Debug Level"));
			list.Add(new RegValueCmd("HKEY_LOCAL_MACHINE\\SOFTWARE\\Alvovio\\Alvovio Endpoint Protection\\Smc", osRedirection, new RegDword("smc_debug_log_level", _epAgentUiState.SmcLogLevelIndex), stageType, title + " Log Level"));
			// 50000 KB is used when the UI left the size unset.
			uint logFileSizeKb = _epAgentUiState.SmcLogFileSizeKb ?? 50000;
			list.Add(new RegValueCmd("HKEY_LOCAL_MACHINE\\SOFTWARE\\Alvovio\\Alvovio Endpoint Protection\\Smc", osRedirection, new RegDword("debug_log_filesize", logFileSizeKb), stageType, title + " Log File Size (KB)"));
			AddCommCmds(list, stageType, osRedirection, userData);
			AddMiscCmds(list, stageType, osRedirection);
			string purpose = "Management Client logging";
			string actionName2 = $"{_productShortName}.ManagementClient";
			logActions.Add(new LogAction(_productShortName, actionName2, purpose, list));
		}

		private void AddNtr(List<LogAction> list, UserData userData)
		{
			if (!_epAgentUiState.IsNtrLoggingInstalled || !_epAgentUiState.IsNtrLogging)
			{
				return;
			}
			userData.SdMaps.Find("SepAgent.Dir.NTRDefsDir");
			// Only EnterpriseProduct64Bit selects the 64-bit install directory. The client type
			// here comes from the global EpAgentConfig, not the one passed to the constructor.
			string directory = ((EpAgentConfig.Current.SepAgentConfig.ClientType != ClientType.EnterpriseProduct64Bit) ? "SepAgent.Dir.INSTALLDIR32" : "SepAgent.Dir.INSTALLDIR64");
			string exeFile = userData.SdMaps.Find(directory);
			string purpose = "Network trace and PCAP logging";
			NetworkTraceOptions options = new NetworkTraceOptions
			{
				ShortName = ProductShortName.SepAgent,
				Purpose = purpose,
				ExeFile = exeFile
			};
			NetworkTrace networkTrace = new NetworkTrace(userData, options);
			List<ILogCmd> cmds = networkTrace.CreateCmds();
			string actionName = $"{_productShortName}.NetworkTraceLog";
			list.Add(new LogAction(_productShortName, actionName, purpose, cmds));
		}

		private uint GetSmcDebugLevel()
		{
			// Maps the UI index to the registry level in steps of two: 0 gives 0, 1 gives 2, 2
			// gives 4, and any other index gives 6.
			return _epAgentUiState.SmcDebugLevelIndex switch
			{
				0 => 0u, 
				1 => 2u, 
				2 => 4u, 
				_ => 6u, 
			};
		}

		private void AddCommCmds(List<ILogCmd> cmds, SdLogCmd.Enums.StageType stage, OsRedirection osRedirection, UserData userData)
		{
			string keyPath = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Alvovio\\Alvovio Endpoint Protection\\Smc\\SYLINK\\SyLink";
			// The Sylink settings and the CVE settings are alternatives; which one is written
			// depends only on IsSmcSylinkVisible.
			if (_epAgentUiState.IsSmcSylinkVisible)
			{
				if (_epAgentUiState.IsSmcSylinkLogging)
				{
					// If SEPLOGDIR cannot be looked up, no DumpSylink values are written and the
					// error command is marked Error for this stage. AddManagementClient still goes
					// on to AddMiscCmds and adds its action.
					if (!userData.SdMaps.TryFindValue("SepAgent.Dir.SEPLOGDIR", out var value))
					{
						Error = "Unable to lookup the value of 'SEPLOGDIR'";
						string howToFix = "Resolve the registry value 'SEPLOGDIR'";
						string commandString = $"OsRedirection: {osRedirection}, Key: HKEY_LOCAL_MACHINE\\SOFTWARE\\Alvovio\\Alvovio Endpoint Protection\\CurrentVersion\\Common Client\\PathExpansionMap";
						ConfigErrorCmd configErrorCmd = new ConfigErrorCmd(Error, howToFix, commandString, stage);
						configErrorCmd.LogStatus.Add(new LogCmdStageStatus(stage, SdLogCmd.Enums.StatusType.Error));
						cmds.Add(configErrorCmd);
						return;
					}
					// The name uses local time to the second, in the form
					// sylink-yyyyMMdd_HHmmss.log, so two builds in the same second produce the
					// same name.
					string sylinkLogFile = "sylink-" + Timestamp() + ".log";
					cmds.Add(new RegValueCmd(keyPath, osRedirection, new RegString("DumpSylink", sylinkLogFile), stage, "Sylink Communication log file"));
					RegValueCmd item = new RegValueCmd(keyPath, osRedirection, new RegDword("DumpSylinkLevel", 4), stage, "Sylink Communication logging level");
					cmds.Add(item);
				}
				else
				{
					RegValueCmd regValueCmd = new RegValueCmd(keyPath, osRedirection, new RegDword("DumpSylinkLevel", 0), stage, "Sylink Communication Logging");
					// When Sylink logging is off, the DumpSylinkLevel value is deleted instead of
					// set to 0.
					regValueCmd.IsRegValueDeleted = true;
					cmds.Add(regValueCmd);
				}
			}
			else
			{
				// The registry level is the UI index plus one, so index 0 writes 1.
				RegValueCmd cveLogLevelCmd = new RegValueCmd(keyPath, osRedirection, new RegDword("CVELogLevel", _epAgentUiState.SmcComLogLevelIndex + 1), stage, "Communication Module Logging");
				cmds.Add(cveLogLevelCmd);
				if (_epAgentUiState.IsSmcComLogging)
				{
					uint logSizeMb = _epAgentUiState.SmcComLogFileSizeMb ?? 250;
					cmds.Add(new RegValueCmd(keyPath, osRedirection, new RegDword("CVELogSizeMB", logSizeMb), stage, "Communication Module Logging file size (MB)"));
				}
				else
				{
					// With communication logging off, this same command is flagged for deletion,
					// so CVELogLevel is removed and no size is written.
					cveLogLevelCmd.IsRegValueDeleted = true;
				}
			}
		}

		private void AddMiscCmds(List<ILogCmd> cmds, SdLogCmd.Enums.StageType stage, OsRedirection osRedirection)
		{
			string keyPath = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Alvovio\\Alvovio Endpoint Protection\\Smc\\TSE";
			int tseLogging = (_epAgentUiState.IsSmcTseLogging ? 1 : 0);
			// Both values are written, as 1 or 0, whenever Management Client logging is on.
			cmds.Add(new RegValueCmd(keyPath, osRedirection, new RegDword("ExtendedDebug", tseLogging), stage, "TSE Logging"));
			int eapLogging = (_epAgentUiState.IsSmcEapLogging ? 1 : 0);
			cmds.Add(new RegValueCmd("HKEY_LOCAL_MACHINE\\SOFTWARE\\Alvovio\\Alvovio Endpoint Protection\\Smc", osRedirection, new RegDword("EnableDebug802.1x", eapLogging), stage, "EAP 802.1x Logging"));
		}

		private void AddNtrWpp(List<LogAction> list)
		{
			// Runs only when NTR is installed, ETW tracing is not disabled, and an ETW GUID named
			// exactly NTR is selected. The actions come from a default WPP trace under the
			// WssAgent product name.
			if (_epAgentUiState.IsNtrLoggingInstalled && _epAgentUiState.EtwTrace.Type != TraceType.Disabled)
			{
				EtwGuid etwGuid = _epAgentUiState.EtwTrace.EtwGuids.Find((EtwGuid p) => p.Name == "NTR");
				if (!(etwGuid == null) && etwGuid.IsSelected)
				{
					Wpp.CreateDefaultEtwTrace(EpAgent.WssBaseView).AddLogActions(list, ProductShortName.WssAgent, "Web Security Service Agent");
				}
			}
		}

		internal static string Timestamp()
		{
			return System.DateTime.Now.ToString("yyyyMMdd_HHmmss");
		}
	}
}
