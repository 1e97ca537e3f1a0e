using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Security.Principal;
using System.ServiceProcess;
using Diag.Lib;
using Diag.Collect.Win.Api;
using Diag.CmdLineCommands;
using Diag.Collect.Win.Api.FileSystem;
using Diag.Collect.Win.Api.Registry;
using Diag.Database.Models.Win;
using Diag.Collect.Win.Api.ScheduledTask;
using FileSystemLib = Diag.Collect.Win.Api.FileSystem.Lib;

namespace Diag.Collect.Win.Lib
{
    /// <summary>
    /// Schedules a relaunch after reboot through the Task Scheduler or RunOnce, and tracks the
    /// reboot state for this process.
    /// </summary>
    public static class SdRebooter
    {
        const string WinRebootExe = "TorvaTorSfx.exe";
        const string ProductName = "Alvovio Diagnostic Tool";
        const string RunOnceName = ProductName + " (relaunch)";
        const string UserMessageName = ProductName + " (message)";

        /// <summary>
        /// Lower-case hive names; these appear to be passed to the registry helpers as the full
        /// path prefix.
        /// </summary>
        const string Hklm = "hkey_local_machine";
        const string Hkcu = "hkey_current_user";
        const string HklmCurrentVersionRunOnce = Hklm + @"\Software\Microsoft\Windows\CurrentVersion\RunOnce";
        const string HkcuCurrentVersionRunOnce = Hkcu + @"\Software\Microsoft\Windows\CurrentVersion\RunOnce";

        /// <summary>
        /// Chosen when relaunching, so the exiting instance leaves its files for the relaunched
        /// one.
        /// </summary>
        public const int MagicExitCodeNoCleanup = 19836935;

        /// <summary>
        /// All nine digit numbers > 100,000,000 are reserved for SD use.
        /// </summary>
        public const int MagicExitCodeCleanup = 317390972;

        /// <summary>
        /// The no-cleanup code is used only when a relaunch has been scheduled.
        /// </summary>
        public static int MagicExitCode => IsRebootingForRelaunch ? MagicExitCodeNoCleanup : MagicExitCodeCleanup;

        static SdRebooter()
        {
            IsRebootScheduledForThisInstance = false;
            IsRebooting = false;
            HasRebooted = false;
        }

        /// <summary>
        /// True when successfully SetRebootDependentOperation() has been called from this instance regardless of
        /// platform. If the "CancelReboot" menu command is called this is set back to false. It is also set to
        /// true if DoReboot() and false if CancelReboot() succeeded.
        /// </summary>
        public static bool IsRebootScheduledForThisInstance { get; private set; }

        /// <summary>
        /// True when set by any instance running on this computer.
        /// </summary>
        public static bool IsRebootScheduledForAnyInstance
        {
            get
            {
                if (IsRebootScheduledForThisInstance)
                    return true;

                RegValue regValue;
                // An empty RunOnce value under the product name in HKLM is the machine-wide marker
                // that some instance has scheduled a reboot.
                return RegKeyStatic.TryGetValue(HklmCurrentVersionRunOnce, ProductName, OsRedirection.w3264, out regValue);
            }
        }

        /// <summary>
        /// True when DoReboot() was successful.
        /// </summary>
        public static bool IsRebooting { get; private set; }

        /// <summary>
        /// True when DoReboot(properties, state) was successful.
        /// </summary>
        public static bool IsRebootingForRelaunch { get; private set; }

        /// <summary>
        /// True only when first Collect instance runs again after having rebooted.
        /// </summary>
        public static bool HasRebooted { get; private set; }

        /// <summary>
        /// Returns the .sddb file and the executable's directory only when the relaunch task exists
        /// and no marker is set; otherwise both are null.
        /// </summary>
        public static string GetScheduledRelaunchFilename(out string sfxdir)
        {
            try
            {
                // Skipped while any reboot is scheduled, so a pending relaunch is not taken up
                // again by another instance.
                if (!IsRebootScheduledForAnyInstance)
                {
                    string args;
                    var exe = GetScheduledTask(out args);
                    var cmd = FileSystemLib.UnquoteCommandLine(args);
                    if (cmd.Length == 2)
                    {
                        if (cmd[0] == "-relaunch" && cmd[1].EndsWith(".sddb", StringComparison.InvariantCultureIgnoreCase))
                        {
                            sfxdir = Path.GetDirectoryName(exe);
                            return cmd[1];
                        }
                    }
                }

                sfxdir = null;
                return null;
            }
            catch
            {
                sfxdir = null;
                return null;
            }
        }

        /// <summary>
        /// Are system dependent instructions to launch SD after reboot completed successfully?
        ///
        /// Before rebooting users must complete all runtime operations that depend on setting these
        /// system dependent instructions. If a runtime operation depends on setting these system dependent
        /// instructions such as 'SfxDir' setting then it must be completed before 'SetRebootDependentOperation()' is called.
        ///
        /// Call this  method to set those system dependent instructions and set IsReboot=true. Do not set this IsReboot
        /// to true unless this method returns true, particularly if called multiple times. If setting is not successful on a
        /// platform or previously set for this instance here or another instance of SD possibly running concurrently it will
        /// be false.
        /// 
        /// If just one user instance calls this method then no one else can set these instructions for any OS user on that computer.
        /// </summary>
        /// <returns></returns>
        public static bool SetRebootDependentOperation()
        {
            // Calling again from the same instance succeeds without writing the marker a second
            // time.
            if (IsRebootScheduledForThisInstance)
            {
                LogFile.Current.Write("SetRebootDependentOperation() returns true as IsRebootScheduledForThisInstance is true");
                return true;
            }

            // Another instance's marker blocks this one, so only one schedule is set per machine.
            if (IsRebootScheduledForAnyInstance)
            {
                LogFile.Current.Write("SetRebootDependentOperation() returns false as IsRebootScheduledForAnyInstance is true");
                return false;
            }

            // Writing to HKLM usually needs administrator rights, so this fails for unelevated
            // users.
            if (!RegKeyStatic.TrySetValue(HklmCurrentVersionRunOnce, (RegValue)new RegString(ProductName, ""), OsRedirection.w3264))
            {
                LogFile.Current.Write(@"SetRebootDependentOperation() returns false as unable to set an empty string to regValue: hkey_local_machine\Software\Microsoft\Windows\CurrentVersion\RunOnce\Alvovio Diagnostic Tool");
                return false;
            }

            IsRebootScheduledForThisInstance = true;
            LogFile.Current.Write(@"SetRebootDependentOperation() returns true as able to set an empty string to regValue: hkey_local_machine\Software\Microsoft\Windows\CurrentVersion\RunOnce\Alvovio Diagnostic Tool");
            return true;
        }

        /// <summary>
        /// If 'IsRebootScheduledForThisInstance' true then it has called 'SetRebootDependentOperation()' and can be canceled.
        /// 'SetRebootDependentOperation() similar to WinForms DialogResult.Yes on a platform.
        /// </summary>
        public static void CancelRebootDependentOperation()
        {
            // Only this instance's marker is deleted; a marker written by another instance is left
            // alone.
            if (IsRebootScheduledForThisInstance)
            {
                RegKeyStatic.TryDeleteValue(HklmCurrentVersionRunOnce, ProductName, OsRedirection.w3264);
            }
            IsRebootScheduledForThisInstance = false;
        }

        /// <summary>
        /// This method cleans up anything not unrelated to SdRebooter that is depedent on a reboot.
        /// The caller still expected to clean up anything else reboot-related. The log file should have
        /// been openned and processored at this point.
        /// </summary>
        public static void ExecutePostRebootTasks()
        {
            // Set before unscheduling so that CleanUp later deletes the temp files.
            HasRebooted = true;
            UnscheduleRebootTask(true);
        }

        /// <summary>
        /// This method reboots the OS. It can fail.
        /// The caller still expected to clean up anything else reboot-related.
        /// </summary> 
        /// <returns>true for success</returns>
        public static bool DoReboot()
        {
            // Only sets the marker and flag; nothing here schedules a relaunch or restarts the OS.
            if (!SetRebootDependentOperation())
                return false;

            IsRebooting = true;
            return true;
        }

        public static bool DoReboot(Properties properties, CmdLineSdReboot.StateType state)
        {
            if (!SetRebootDependentOperation())
                return false;

            var reboot = new Collect.CmdLineCommands.RebootStr(properties);
            var args = reboot.Args(state);  
            // If scheduling fails, the marker is removed so other instances are not blocked.
            if (ScheduleRebootTask(reboot.ExeWithNoQuotes(WinRebootExe), args))
            {
                IsRebooting = true;
                IsRebootingForRelaunch = true;
                // Also recorded in the user data so later code can see a reboot is pending.
                properties.UserData.PrivateTemp.IsRebooting = true;

                var exe = reboot.ExeWithArgs(WinRebootExe, state);
                LogFile.Current.Write("ExeWithArgs: " + exe);

                return true;
            }

            CancelRebootDependentOperation();
            return false;
        }

        public static void CleanUp()
        {
            // When a relaunch is pending, state and files are left for the relaunched instance.
            if (!IsRebootingForRelaunch)
            {
                // Drops the marker unless a reboot is actually going ahead.
                if (!IsRebooting)
                    CancelRebootDependentOperation();

                if (HasRebooted)
                    DeleteFilesInTempDir();
            }
        }

        [SecurityPermissionAttribute(SecurityAction.LinkDemand, UnmanagedCode = true)]
        public static WinApiCallResults ExitWindowsWithReturnCode()
        {
            // ExitWindowsEx needs the shutdown privilege enabled in this process token first.
            var rc = SdProcess.AddTokenPrivilegeWithReturnCodes(SdProcess.TokenPrivilege.SeShutdownPrivilege);
            if (!rc.Success)
                return rc;

            // Zero means success; otherwise the Win32 error is captured right after the call,
            // before any other API can overwrite it.
            var rc2 = OsApi.ExitWindowsEx(OsApi.ExitWindowsAction.Reboot, OsApi.ExitWindowsReason.PlannedOSSecurityFix) ? 0 : Marshal.GetLastWin32Error();
            rc.AddResult("ExitWindowsEx", rc2);
            return rc;
        }

        [SecurityPermissionAttribute(SecurityAction.LinkDemand, UnmanagedCode = true)]
        public static bool ExitWindows()
        {
            if (SdProcess.AddTokenPrivilege(Vanara.Security.AccessControl.SystemPrivilege.Shutdown))
            {
                if (OsApi.ExitWindowsEx(
                    OsApi.ExitWindowsAction.Reboot,
                    OsApi.ExitWindowsReason.PlannedOSSecurityFix))
                {
                    return true;
                }

                // Privilege failure returns false, but a failed ExitWindowsEx throws.
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            return false;
        }

        /// <summary>
        /// Removes every relaunch mechanism and resets the reboot flags; it is safe to call when
        /// nothing was scheduled.
        /// </summary>
        public static void UnscheduleRebootTask(bool deleteRunOnce)
        {
            DeleteScheduledTask(RunOnceName);

            if (deleteRunOnce)
                DeleteRunOnceTask(RunOnceName);

            DeleteUserMessageTasks();
            CancelRebootDependentOperation();
            IsRebootingForRelaunch = false;
            IsRebooting = false;
        }

        //*****************************************************************
        #region
        static bool ScheduleRebootTask(string program_path, string program_args, bool agentMode = false)
        {
            // The agent path tries HKLM RunOnce first and falls back to the task; the normal path
            // tries the logon task first and falls back to HKCU RunOnce.
            ScheduleUserMessageBoxes();

            if (agentMode)
                return ScheduleViaRunOnce(program_path, program_args, Hklm) ||
                    CreateScheduledTask(program_path, program_args, agentMode);

            return CreateScheduledTask(program_path, program_args) ||
                ScheduleViaRunOnce(program_path, program_args, Hkcu);
        }

        static string GetUserSid()
        {
            return WindowsIdentity.GetCurrent().User.Value;
        }

        static string GetUserName()
        {
            return WindowsIdentity.GetCurrent().Name;
        }

        /// <summary>
        /// A logon task for any user that tells, in a message box, whose scan continues after the
        /// restart; the relaunch itself runs only for this user.
        /// </summary>
        static void ScheduleUserMessageBoxes()
        {
            try
            {
                var sched = TaskScheduler2.GetInstance();
                sched.Connect(null, null, null, null);
                var task = sched.NewTask(0);
                var action = (IExecAction)task.Actions.Create(TaskActionType.Exec);
                action.Path = "msg.exe";
                action.Arguments = $"* \"{ProductName} continues the scan of {GetUserName()} after the restart.\"";
                task.RegistrationInfo.Author = ProductName;
                task.Settings.Enabled = true;
                var log = (ILogonTrigger)task.Triggers.Create(TaskTriggerType2.Logon);
                log.Enabled = true;
                sched.GetFolder("\\").RegisterTaskDefinition(
                    UserMessageName, task, TaskCreation.CreateOrUpdate, null, null, TaskLogonType.InteractiveToken, null);
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
            }
        }

        static bool CreateScheduledTask(string path, string args, bool agentMode = false)
        {
            try
            {
                var sched = TaskScheduler2.GetInstance();
                // Null arguments connect to the local scheduler as the current user.
                sched.Connect(null, null, null, null);
                var task = sched.NewTask(0);
                var action = (IExecAction)task.Actions.Create(TaskActionType.Exec);
                action.Path = path;
                action.Arguments = args;
                task.RegistrationInfo.Author = ProductName;
                task.RegistrationInfo.Description = "Continue a pending scan after reboot.";
                task.Settings.Enabled = true;
                // Runs with the user's interactive token at the highest run level, so it runs
                // elevated only if the user is an administrator.
                task.Principal.LogonType = TaskLogonType.InteractiveToken;
                task.Principal.RunLevel = TaskRunLevel.Highest;

                if (agentMode)
                {
                    task.Settings.DisallowStartIfOnBatteries = false;
                    task.Settings.StopIfGoingOnBatteries = false;
                    task.Settings.Priority = TaskPriority.AboveNormal2;
                    // StopExisting ends an earlier run of the task before starting the new one.
                    task.Settings.MultipleInstances = TaskInstancesPolicy.StopExisting;
                    task.Settings.RunOnlyIfIdle = false;
                    task.Settings.RunOnlyIfNetworkAvailable = false;
                }

                var log = (ILogonTrigger)task.Triggers.Create(TaskTriggerType2.Logon);
                log.Enabled = true;
                // The logon trigger is limited to this user's identifier, so other users' logons
                // do not start it.
                log.UserId = GetUserSid();
                // CreateOrUpdate replaces any task with the same name, so scheduling again
                // overwrites rather than failing.
                sched.GetFolder("\\").RegisterTaskDefinition(
                    RunOnceName, task, TaskCreation.CreateOrUpdate, null, null, TaskLogonType.InteractiveToken, null);

                LogFile.Current.Write("Reboot written using TaskScheduler2 with name 'Alvovio Diagnostic Tool (relaunch)' as a this-user-only logon task");

                return true;
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
                e.SendTelemetry(new ObjectName().FullName);
            }

            return false;
        }

        static string GetScheduledTask(out string args)
        {
            try
            {
                var sched = TaskScheduler2.GetInstance();
                sched.Connect(null, null, null, null);
                // The first exec action's path and arguments are returned; if the task is missing,
                // the exception path returns nulls.
                foreach (var action in sched.GetFolder("\\").GetTask(RunOnceName).Definition.Actions)
                {
                    var exe = action as IExecAction;
                    if (exe != null)
                    {
                        args = exe.Arguments;
                        return exe.Path;
                    }
                }
            }
            catch
            {
                args = null;
                return null;
            }

            args = null;
            return null;
        }

        static bool ScheduleViaRunOnce(string path, string args, string regHive)
        {
            // The path is quoted so spaces in it survive; the arguments are passed as they are.
            var exe = "\"" + path + "\" " + args;

            try
            {
                // TryOpen returning false means the hive could not be written, for example HKLM
                // without rights, and the caller then tries the other method.
                using (var runOnce = RegKeyWriter.Create(OsRedirection.w3264, regHive + @"\Software\Microsoft\Windows\CurrentVersion\RunOnce"))
                {
                    if (!runOnce.TryOpen())
                        return false;

                    runOnce.SetValue(RunOnceName, exe);

                    LogFile.Current.Write("Reboot written to: " + regHive + @"\Software\Microsoft\Windows\CurrentVersion\RunOnce\Alvovio Diagnostic Tool (relaunch)");
                    return true;
                }
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
                e.SendTelemetry(new ObjectName().FullName);
            }

            return false;
        }

        static void DeleteScheduledTask(string name)
        {
            try
            {
                var sched = TaskScheduler2.GetInstance();
                sched.Connect(null, null, null, null);
                // A missing task throws, and that is ignored, so deleting is idempotent.
                sched.GetFolder("\\").DeleteTask(name, 0);
            }
            catch
            {
            }
        }

        static void DeleteRunOnceTask(string name)
        {
            // Both hives are cleared because either one may have been used. The name parameter is
            // unused; RunOnceName is always used.
            RegKeyStatic.TryDeleteValue(HkcuCurrentVersionRunOnce, RunOnceName, OsRedirection.w3264);
            RegKeyStatic.TryDeleteValue(HklmCurrentVersionRunOnce, RunOnceName, OsRedirection.w3264);
        }

        static void DeleteUserMessageTasks()
        {
            DeleteScheduledTask(UserMessageName);
        }

        /// <summary>
        /// After the reboot, the state kept for it (the logging commands and the saved key) is no
        /// longer needed.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, UnmanagedCode = true)]
        static void DeleteFilesInTempDir()
        {
            SdFileCleanup.DeleteAll(Properties.Current.UserData?.PrivateTemp?.RebootStateDir);
        }

        static string GetExeDir()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }
        #endregion
    }
}
