/*
 * Configures a boot-time ETW autologger for one product through a registry key under
 * WMI\Autologger named after the product's short name. Enable builds the trace file path, turns
 * off every provider subkey already under that key, writes the session settings with Start set to
 * 1, and then enables one subkey per selected provider GUID. Disable sets Start to 0, turns the
 * provider subkeys off, stops any session running under that logger name, and queues the trace
 * files for archiving. The two methods share the file paths that CreateFileName stores on the base
 * class.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json.Serialization;
using Diag.Collect.LogProd;
using Diag.Collect.Win.Api.Registry;
using Diag.Collect.Win.Lib;
using Diag.Database;
using static Diag.Database.Models.DalreLin.SdLogCmd.Enums;
using Diag.Lib;
using static Vanara.PInvoke.AdvApi32;

namespace Diag.Collect.Win.LogCmds
{
    public class EtwAutoLogger : EtwLog
    {
        #region Fields

        private const string BaseAutologgerKey = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\WMI\Autologger";

        #endregion

        #region Properties

        protected override string LogName => nameof(EtwAutoLogger);

        #endregion

        #region Constructors

        public EtwAutoLogger()
        {
        }

        public EtwAutoLogger(EtwTraceCmd etwTraceCmd) : base(etwTraceCmd)
        {
        }

        #endregion

        #region Methods Public

        /// <summary>
        /// The record gets its final status and error and joins RealmObjects at the end. Only the
        /// early return taken when the key cannot be created skips that.
        /// </summary>
        public override void Disable(LogCmdStatus cmdStatus, Database.Models.DalreLin.SdLogCmdCache sdLogCmd)
        {
            try
            {
                EtwTraceCmd.UpdateUi("Disabling WPP AutoLogger Tracing", cmdStatus.IsSilent);
                sdLogCmd.Purpose = $"Disable WPP AutoLogger for {cmdStatus.ProductTitle}";
                sdLogCmd.Change  = EtwTraceCmd.CreateGuidStr();
                
                // The logger name must match the one Enable writes so Disable touches the same
                // registry key and session; for example, a short name of Abc gives "dalrelin-abc".
                var loggerName = $"dalrelin-{EtwTraceCmd.EtwTrace.ProductShortName.ToString().ToLower()}";
                var prodKey    = $@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\WMI\Autologger\{loggerName}";

                using (var regKey = RegKeyWriter.Create(Database.Models.Win.OsRedirection.KeyWow64_64, prodKey))
                {
                    if (regKey?.IsValid == false)
                    {
                        cmdStatus.Status = StatusType.Fail;
                        cmdStatus.Error  = $"Unable to create key: {prodKey}";
                        return;
                    }
                    
                    // Start 0 keeps the autologger from starting the session at the next boot; the
                    // key and its settings stay in place.
                    regKey.SetValue("Start", 0, Microsoft.Win32.RegistryValueKind.DWord);
                    // Sets Enabled to 0 on each provider GUID subkey, so none stays switched on in
                    // the autologger's configuration.
                    DisableCurrent(regKey);
                }
                
                try
                {
                    // Stops a session that may be running now under the same logger name. The
                    // handle is NULL and no file name is given because the stop finds the session
                    // by LoggerName.
                    var props = EVENT_TRACE_PROPERTIES.Create(null, loggerName);
                    ControlTrace(Vanara.PInvoke.AdvApi32.TRACEHANDLE.NULL, props.LoggerName, ref props,
                        EVENT_TRACE_CONTROL.EVENT_TRACE_CONTROL_STOP).ThrowIfFailed();
                }
                catch (System.ComponentModel.Win32Exception ex)
                {
                    // Native error 0xEA from the stop call is treated as a successful stop, and
                    // the trace files are still queued for archiving.
                    if (ex.NativeErrorCode == 0x000EA)
                    {
                        AddToArchive(cmdStatus);
                        cmdStatus.Status = StatusType.Success;
                    }
                    else
                    {
                        cmdStatus.Status = StatusType.Fail;
                        cmdStatus.Error  = ex.Message;
                    }
                }
                catch (Exception ex)
                {
                    cmdStatus.Status = StatusType.Fail;
                    cmdStatus.Error  = ex.Message;
                }

                AddToArchive(cmdStatus);
                cmdStatus.Status = StatusType.Success;
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                if (ex.NativeErrorCode == 0x000EA)
                {
                    AddToArchive(cmdStatus);
                    cmdStatus.Status = StatusType.Success;
                }
                else
                {
                    cmdStatus.Status = StatusType.Fail;
                    cmdStatus.Error  = ex.Message;
                }
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                cmdStatus.Status = StatusType.Fail;
                cmdStatus.Error  = ex.Message;
            }

            // Copies the outcome into the command record and queues the record for storage.
            sdLogCmd.StatusStr = cmdStatus.Status.ToString();
            sdLogCmd.Output    = cmdStatus.Error;
            // ReSharper disable once PossibleInvalidOperationException
            cmdStatus.RealmObjects.Add(sdLogCmd);
        }

        public override void Enable(LogCmdStatus cmdStatus, Database.Models.DalreLin.SdLogCmdCache sdLogCmd)
        {
            try
            {
                // Only a stage with the Enable flag configures the autologger; any other stage
                // returns without changes.
                if ((cmdStatus.Stage & StageType.Enable) != StageType.Enable) return;
                
                EtwTraceCmd.UpdateUi("Enabling WPP AutoLogger Tracing", cmdStatus.IsSilent);
                sdLogCmd.Purpose = $"Enable WPP AutoLogger for {cmdStatus.ProductTitle}";
                sdLogCmd.Change  = EtwTraceCmd.CreateGuidStr();
                
                // Besides the path written to FileName, this sets WppArchiveDir and
                // WppArchiveFileName, which AddToArchive reads when Disable runs.
                WppFileName          = CreateFileName(EtwTraceCmd, cmdStatus);
                
                // Same logger name and key as in Disable, so both methods act on one autologger
                // entry.
                var loggerName = $"dalrelin-{EtwTraceCmd.EtwTrace.ProductShortName.ToString().ToLower()}";
                var prodKey    = $@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\WMI\Autologger\{loggerName}";

                using (var regKey = RegKeyWriter.Create(Database.Models.Win.OsRedirection.KeyWow64_64, prodKey))
                {
                    // Enable never adds its record to RealmObjects, either on this early return or
                    // at the end.
                    if (regKey?.IsValid == false)
                    {
                        cmdStatus.Status = StatusType.Fail;
                        cmdStatus.Error  = $"Unable to create key: {prodKey}";
                        return;
                    }

                    // Order matters here. Every existing provider subkey is switched off first,
                    // then the session values are written, and then only the currently selected
                    // GUIDs are switched back on. This way providers deselected since an earlier
                    // run stay off.
                    DisableCurrent(regKey);
                    EnableAutologging(regKey);
                    EnableWppGuids(prodKey);
                }
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                ex.SendTelemetry();
                cmdStatus.Status = StatusType.Fail;
                cmdStatus.Error  = ex.Message;
            }
        }

        /// <summary>
        /// For each selected GUID, creates or opens a subkey named with the GUID in braces
        /// (prodKey\{guid}); the triple braces in the format string yield one literal brace on each
        /// side.
        /// </summary>
        private void EnableWppGuids(string prodKey)
        {
            foreach (var etwGuid in EtwTraceCmd.EtwTrace.EtwGuids.Where(p => p.IsSelected))
            {
                var keyGuid = $@"{prodKey}\{{{etwGuid.Guid}}}";
                using (var key = RegKeyWriter.Create(Database.Models.Win.OsRedirection.KeyWow64_64, keyGuid))
                {
                    key.SetValue("Enabled", 1, Microsoft.Win32.RegistryValueKind.DWord);
                    key.SetValue("EnableLevel", GetTraceLevel(), Microsoft.Win32.RegistryValueKind.DWord);
                    // -1 written as a DWORD stores 0xFFFFFFFF, turning on every flag bit the
                    // provider defines.
                    key.SetValue("EnableFlags", -1, Microsoft.Win32.RegistryValueKind.DWord);
                }
            }
        }

        /// <summary>
        /// Leaves the subkeys in place and only sets Enabled to 0, so a later Enable can switch the
        /// same GUIDs back on. Returns early when there are no subkeys.
        /// </summary>
        private void DisableCurrent(RegKeyWriter key)
        {
            var dirs = key.GetSubKeyNames();
            if (dirs == null || dirs.Length == 0) return;
            
            foreach (var dir in dirs)
            {
                var subKey = key.Path + "\\" + dir;
                using (var subKeyWriter = RegKeyWriter.Create(Database.Models.Win.OsRedirection.KeyWow64_64, subKey))
                {
                    subKeyWriter.SetValue("Enabled", 0);
                }
            }
        }

        private void EnableAutologging(RegKeyWriter key)
        {
            key.SetValue("BufferSize", 128, Microsoft.Win32.RegistryValueKind.DWord);
            key.SetValue("FileName", WppFileName, Microsoft.Win32.RegistryValueKind.String);
            // A fresh random session GUID is written on every Enable, replacing the one from any
            // earlier run.
            key.SetValue("Guid", $"{{{Guid.NewGuid()}}}", Microsoft.Win32.RegistryValueKind.String);
            // Throws ArgumentOutOfRangeException for a logging type other than Circular or
            // NewFiles. Enable's catch turns that into Fail after the provider subkeys were
            // already switched off.
            key.SetValue("LogFileMode", GetLogFileMode(), Microsoft.Win32.RegistryValueKind.DWord);
            key.SetValue("MaxFileSize", EtwTraceCmd.EtwTrace.MaxFileSizeMb, Microsoft.Win32.RegistryValueKind.DWord);
            key.SetValue("MaximumBuffers", 30, Microsoft.Win32.RegistryValueKind.DWord);
            key.SetValue("MinimumBuffers", 10, Microsoft.Win32.RegistryValueKind.DWord);
            // Start 1 makes Windows start this session at the next boot; Enable itself starts no
            // session now.
            key.SetValue("Start", 1, Microsoft.Win32.RegistryValueKind.DWord);
        }
        #endregion
    }
}
