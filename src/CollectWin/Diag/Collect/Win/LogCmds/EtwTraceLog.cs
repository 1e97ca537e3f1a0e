/*
 * Runs a live ETW trace session named after the product's short name. Enable prepares the session
 * properties and trace file path, then starts the session, retrying once after stopping a session
 * that already holds the name. It then enables each selected provider GUID and stops the session
 * again if none could be enabled. Disable turns the providers off, stops the session through the
 * handle and properties Enable stored in fields, and queues the trace files for archiving. Disable
 * therefore depends on Enable having run on the same instance.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.Json.Serialization;
using Diag.Collect.LogProd;
using Diag.Collect.Win.LogCmds;
using Diag.Database;
using static Diag.Database.Models.DalreLin.SdLogCmd.Enums;
using Diag.Lib;
using Vanara.PInvoke;
using static Vanara.PInvoke.AdvApi32;


namespace Diag.Collect.Win.LogCmds
{
    public class EtwTraceLog : EtwLog
    {
        #region Fields

        /// <summary>
        /// Session handle filled by StartTrace in IsTraceStarted and used by the GUID enable,
        /// disable and stop calls.
        /// </summary>
        private TRACEHANDLE             m_hTraceSession;
        /// <summary>
        /// Session properties built in Enable and passed by ref to the start and stop calls.
        /// </summary>
        private EVENT_TRACE_PROPERTIES m_pSessionProps;

        #endregion

        #region Properties

        protected override string LogName => nameof(EtwTraceLog);

        #endregion

        #region  Constructors

        public EtwTraceLog()
        {
        }

        public EtwTraceLog(EtwTraceCmd etwTraceCmd) : base(etwTraceCmd)
        {
        }

        #endregion

        #region Methods Public

        /// <summary>
        /// Every path here ends by recording the final status and error and adding the record to
        /// RealmObjects; Enable does neither.
        /// </summary>
        public override void Disable(LogCmdStatus cmdStatus, Database.Models.DalreLin.SdLogCmdCache status)
        {
            status.Purpose = $"Disable WPP Logging for {cmdStatus.ProductTitle}";
            status.Change = EtwTraceCmd.CreateGuidStr();
            
            try
            {
                EtwTraceCmd.UpdateUi($"Disabling WPP Guids", cmdStatus.IsSilent);
                // The session is stopped next regardless of how many GUIDs this call managed to
                // disable.
                IsGuidsDisabled(cmdStatus); 
                
                EtwTraceCmd.UpdateUi("Stopping WPP Trace", cmdStatus.IsSilent);
                // Stops the session through the handle and properties saved by Enable.
                ControlTrace(m_hTraceSession, m_pSessionProps.LoggerName, ref m_pSessionProps,
                    EVENT_TRACE_CONTROL.EVENT_TRACE_CONTROL_STOP).ThrowIfFailed();
                
                AddToArchive(cmdStatus);
                
                cmdStatus.Status = StatusType.Success;
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                // Native error 0xEA from the stop call counts as success, and the trace files are
                // still queued for archiving.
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

            status.StatusStr = cmdStatus.Status.ToString();
            status.Output = cmdStatus.Error;
            // ReSharper disable once PossibleInvalidOperationException
            cmdStatus.RealmObjects.Add(status);
        }

        public override void Enable(LogCmdStatus cmdStatus, Database.Models.DalreLin.SdLogCmdCache sdLogCmd)
        {
            try
            {
                // Starts as Success; the helper calls below replace it with Fail or PassWithErrors
                // as they go.
                cmdStatus.Status = StatusType.Success;
                
                EtwTraceCmd.UpdateUi("Starting WPP Tracing", cmdStatus.IsSilent);
                sdLogCmd.Purpose = $"Enable WPP Logging for {cmdStatus.ProductTitle}";
                sdLogCmd.Change = EtwTraceCmd.CreateGuidStr();

                WppFileName = CreateFileName(EtwTraceCmd, cmdStatus);
                // The logger name is the product short name, the same name IsTraceStarted uses to
                // stop a leftover session.
                m_pSessionProps = EVENT_TRACE_PROPERTIES.Create(WppFileName, EtwTraceCmd.EtwTrace.ProductShortName.ToString());
                m_pSessionProps.LogFileMode = GetLogFileMode();
                m_pSessionProps.MaximumFileSize = EtwTraceCmd.EtwTrace.MaxFileSizeMb;

                var cmdStatus1 = cmdStatus;
                // On false the helper has already set Fail and the error text, so Enable just
                // returns.
                if (!IsTraceStarted(true, cmdStatus1)) return;

                EtwTraceCmd.UpdateUi("Enabling WPP Guids", cmdStatus.IsSilent);
                // True means at least one GUID was enabled and the session keeps running.
                // Otherwise the session just started is stopped, and the Fail status set by
                // IsGuidsEnabled stays.
                if (IsGuidsEnabled(cmdStatus)) return;
                StopTrace(m_hTraceSession, m_pSessionProps.LoggerName, ref m_pSessionProps).ThrowIfFailed();
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                ex.SendTelemetry();
                cmdStatus.Status = StatusType.Fail;
                cmdStatus.Error  = ex.Message;
            }
        }
        
        #endregion

        #region Methods Private

        /// <summary>
        /// Tries StartTrace. If the name is taken on the first try, it stops that session by name
        /// and tries once more with isFirst false, so it recurses at most once. Any other failure
        /// returns false with Fail and the error text set.
        /// </summary>
        private bool IsTraceStarted(bool isFirst, LogCmdStatus cmdStatus)
        {
            try
            {
                StartTrace(ref m_hTraceSession, m_pSessionProps.LoggerName, ref m_pSessionProps).ThrowIfFailed();
                return true;
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                // ERROR_ALREADY_EXISTS	183 (0xB7)
                if (isFirst && ex.NativeErrorCode == 0x000B7)
                {
                    try
                    {
                        // A fresh property block without a file name is enough to stop by name;
                        // with the NULL handle, the session is found by LoggerName.
                        var props = EVENT_TRACE_PROPERTIES.Create(null, EtwTraceCmd.EtwTrace.ProductShortName.ToString());
                        ControlTrace(TRACEHANDLE.NULL, props.LoggerName, ref props,
                            EVENT_TRACE_CONTROL.EVENT_TRACE_CONTROL_STOP).ThrowIfFailed();
                        return IsTraceStarted(false, cmdStatus);
                    }
                    catch (Exception ex2)
                    {
                        cmdStatus.Status = StatusType.Fail;
                        cmdStatus.Error = ex2.Message;
                        return false;
                    }
                }

                // The error text includes the native code, so the cause of a failed start,
                // including a second name clash, shows in the record.
                cmdStatus.Status = StatusType.Fail;cmdStatus.Error = $"NativeErrorCode: {ex.NativeErrorCode}, Message: {ex.Message}";
               
                return false;
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                ex.SendTelemetry();
                cmdStatus.Status = StatusType.Fail;
                cmdStatus.Error  = ex.Message;
                return false;
            }
        }
        
        /// <summary>
        /// Enables each selected GUID on this session at the configured level. Example: three
        /// selected with two enabled gives PassWithErrors and true; none enabled gives Fail and
        /// false. With no GUID selected both counts are zero, so the result is Fail with "All 0
        /// guid(s)", and Enable stops the session.
        /// </summary>
        private bool IsGuidsEnabled(LogCmdStatus cmdStatus)
        {
            var traceLevel      = GetTraceLevel();
            var countSuccess    = 0;
            var countFail       = 0;

            var logBuilder = new StringBuilder();
            
            foreach (var etwGuid in EtwTraceCmd.EtwTrace.EtwGuids.Where(p => p.IsSelected))
            {
                try
                {
                    LogFile.Current.Write($@"Enabling WPP guid - {etwGuid.Guid}");
                    var guid = etwGuid.Guid;
                    // 0xffff is passed as the enable flags, so the provider's low sixteen flag
                    // bits are all switched on.
                    EnableTrace(true, 0xffff, traceLevel, ref guid, m_hTraceSession).ThrowIfFailed();
                    countSuccess += 1;
                }
                catch (Exception ex)
                {
                    countFail += 1;
                    LogFile.Current.Write($@"Failed to enable WPP guid {etwGuid.Guid} ({etwGuid.Name}): {ex.Message}");
                    // Each failure is reported on its own and collected in logBuilder, so the
                    // error text lists every failed name, GUID and message.
                    ex.SendTelemetry(new ObjectName().FullName, etwGuid.Guid.ToString());
                    logBuilder.AppendLine($@"{etwGuid.Name} ({etwGuid.Guid}): {ex.Message}");
                }
            }
            
            if (countSuccess > 0)
            {
                if (countFail > 0)
                {
                    cmdStatus.Status = StatusType.PassWithErrors;
                    cmdStatus.Error = $"{countFail} guid(s) failed to enable (possibly owned by another session):\n{logBuilder}";
                }
                else
                {
                    cmdStatus.Status = StatusType.Success;
                }
                return true;
            }

            cmdStatus.Status = StatusType.Fail;
            cmdStatus.Error  = $"All {countFail} guid(s) failed to enable:\n{logBuilder}";
            return false;
        }
        
        /// <summary>
        /// Each selected GUID is disabled separately, and a failure is only logged. Status is Fail
        /// only when every attempt failed; having no selected GUIDs counts as Success.
        /// </summary>
        private bool IsGuidsDisabled(LogCmdStatus cmdStatus)
        {
            var traceLevel      = GetTraceLevel();
            var countSuccess    = 0;
            var countFail       = 0;
            
            foreach (var etwGuid in EtwTraceCmd.EtwTrace.EtwGuids.Where(p => p.IsSelected))
            {
                try
                {
                    LogFile.Current.Write($@"Disabling WPP guid - {etwGuid.Guid}");
                    var guid = etwGuid.Guid;
                    // Passing false with zero flags turns the provider off for this session.
                    EnableTrace(false, 0x00000, traceLevel, ref guid, m_hTraceSession).ThrowIfFailed();
                    countSuccess += 1;
                }
                catch (Exception ex)
                {
                    countFail += 1;
                    LogFile.Current.Write($@"Failed to disable WPP guid {etwGuid.Guid} ({etwGuid.Name}): {ex.Message}");
                }
            }
            
            cmdStatus.Status = countSuccess > 0 || countFail == 0 ? StatusType.Success : StatusType.Fail;

            return (countSuccess > 0 || countFail == 0);
        }

        #endregion
    }
}
