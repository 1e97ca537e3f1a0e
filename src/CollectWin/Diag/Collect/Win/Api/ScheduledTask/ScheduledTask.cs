using System;
using System.Runtime.InteropServices;

using Vanara.PInvoke;
using static Vanara.PInvoke.AdvApi32;
using static Vanara.PInvoke.Kernel32;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Diag.Collect.Win.Api.ScheduledTask
{
    using Script = Diag.Script;
    #region Use of COM API: task scheduler

    /// <summary>
    /// Constants for constructing a new task.
    /// </summary>
    /// <seealso href="https://msdn.microsoft.com/en-us/library/windows/desktop/aa382228.aspx"/>
    public static class TaskScheduler
    {
        /// <summary>
        /// Class identifier used to create the Task Scheduler 1.0 object through COM activation.
        /// </summary>
        private static Guid CLSID_TaskScheduler = new Guid("148BD52A-A2AB-11CE-B11F-00AA00530503");

        /// <summary>
        /// Get instance of ITaskScheduler
        /// </summary>
        /// <returns>Returns the corresponding ITaskScheduler instance.</returns>
        public static ITaskScheduler GetInstance() => (ITaskScheduler)Activator.CreateInstance(Type.GetTypeFromCLSID(CLSID_TaskScheduler));

        #region GUIDs

        /// <summary>
        /// Identifier for ITask interface.
        /// </summary>
        public static Guid IID_ITask = new Guid("148BD524-A2AB-11CE-B11F-00AA00530503");

        #endregion

    }

    #endregion

    #region Use of COM API: Vista+ task scheduler

    /// <summary>
    /// Identifiers for Task Scheduler 2.0 instance.
    /// </summary>
    /// <seealso href="https://msdn.microsoft.com/en-us/library/windows/desktop/aa382228.aspx"/>
    public static class TaskScheduler2
    {
        /// <summary>
        /// Class identifier used to create the Task Scheduler 2.0 service object through COM
        /// activation.
        /// </summary>
        private static Guid CLSID_TaskService = new Guid("0f87369f-a4e5-4cfc-bd3e-73e6154572dd");

        /// <summary>
        /// Get instance of ITaskService
        /// </summary>
        /// <returns>Returns the corresponding ITaskService instance.</returns>
        public static ITaskService GetInstance() => (ITaskService)Activator.CreateInstance(Type.GetTypeFromCLSID(CLSID_TaskService));
    }

    #endregion

    #region Task structures

    /// <summary>
    /// The TASK_TRIGGER structure contains the trigger information for a scheduled task.
    /// </summary>
    /// <seealso href="https://msdn.microsoft.com/en-us/library/windows/desktop/aa380725.aspx"/>
    [StructLayout(LayoutKind.Sequential)]
    public struct TASK_TRIGGER
    {
        /// <summary>
        /// Size, in bytes, of this structure.
        /// </summary>
        public ushort cbTriggerSize;

        /// <summary>
        /// Reserved. This member must be zero.
        /// </summary>
        public ushort Reserved1;

        /// <summary>
        /// Trigger's starting date. This date cannot occur after the ending date.
        /// </summary>
        public ushort wBeginYear;

        /// <summary>
        /// Trigger's starting date month.
        /// </summary>
        public ushort wBeginMonth;

        /// <summary>
        /// Trigger's starting date day.
        /// </summary>
        public ushort wBeginDay;

        /// <summary>
        /// Trigger's ending date year. The task is not triggered after this date. This field is optional. To indicate that the task should run forever, set this and wEndMonth to 0.
        /// </summary>
        public ushort wEndYear;

        /// <summary>
        /// Trigger's ending date month.
        /// </summary>
        public ushort wEndMonth;

        /// <summary>
        /// Trigger's ending date day.
        /// </summary>
        public ushort wEndDay;

        /// <summary>
        /// Trigger's starting local time: hours(0-23)
        /// </summary>
        public ushort wStartHour;

        /// <summary>
        /// Trigger's starting local time: minutes(0-59).
        /// </summary>
        public ushort wStartMinute;

        /// <summary>
        /// Length, in minutes, of the scheduled run.
        /// </summary>
        public uint MinutesDuration;

        /// <summary>
        /// Length, in minutes, of the interval between one run and the next.
        /// </summary>
        public uint MinutesInterval;

        /// <summary>
        /// Trigger's optional attributes.
        /// </summary>
        public TASK_TRIGGER_FLAG rgFlags;

        /// <summary>
        /// Specifies the trigger's schedule frequency.
        /// </summary>
        public TASK_TRIGGER_TYPE TriggerType;

        /// <summary>
        /// Trigger's content depends upon the TriggerType member's TASK_TRIGGER_TYPE type.
        /// </summary>
        public TRIGGER_TYPE_UNION Type;

        /// <summary>
        /// Kept only to hold the field order and padding of the native structure, so the next
        /// member lands at the right offset. Do not remove or move it.
        /// </summary>
        public ushort Reserved2;

        /// <summary>
        /// Trigger will randomly run between 0 and this value in minutes.
        /// </summary>
        public ushort wRandomMinutesInterval;

        /// <summary>
        /// Creates an instances of a TASK_TRIGGER structure with the cbTriggerSize field initialized with its self size.
        /// </summary>
        /// <returns>TASK_TRIGGER structure instance.</returns>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, UnmanagedCode = true)]
        public static TASK_TRIGGER CreateInstance()
        {
            // The size field is filled from the marshalled layout of this struct, so the value
            // stays correct if fields are added or reordered. A default-constructed TASK_TRIGGER
            // has a size of zero, so build it through this method.
            return new TASK_TRIGGER { cbTriggerSize = (ushort)(Marshal.SizeOf(typeof(TASK_TRIGGER))) };
        }

    }

    #endregion

    #region Classes

    /// <summary>
    /// Wraps one scheduled task, read through either the 1.0 interface (ITask) or the 2.0 interface
    /// (IRegisteredTask), and turns it into one cache record. Exactly one of itask and itask2 is
    /// set by a constructor. If 1.0 activation fails, both stay null.
    /// </summary>
    internal class TaskCom : Api.Com.SdCom
    {
        private Database.Models.Win.WinScheduledTaskCache _task = new Database.Models.Win.WinScheduledTaskCache();

        /// <summary>
        /// Null means the triggers have not been read yet. It stays null when neither interface is
        /// available.
        /// </summary>
        private List<TriggerCom> _triggers = null;

        private List<ActionCom> _actions = null;
        ITask itask = null;
        IRegisteredTask itask2 = null;

        /// <summary>
        /// The 1.0 path reads each property in its own try block, so one failing getter only resets
        /// that field to its default. If activation itself throws, only Compatibility, Path and
        /// ParentPath are set.
        /// </summary>
        internal TaskCom(ITaskScheduler scheduler, string task_name)
        {
            // for Windows XP
            _task.Compatibility = TaskCompatibility.V1.ToString();
            // A leading backslash is added so the path has the same rooted form as 2.0 task paths,
            // and GetParentFromPath can treat both kinds alike.
            _task.Path = "\\" + task_name;
            _task.ParentPath = FolderCom.GetParentFromPath(_task.Path);
            try
            {
                // All later reads depend on this handle. If it throws, the outer empty catch skips
                // every remaining field.
                itask = scheduler.Activate(task_name, ref TaskScheduler.IID_ITask);
                try
                {
                    _task.NextRunTime = SystemTimeToDateTime(itask.NextRunTime);
                }
                catch
                {
                    _task.NextRunTime = DateTime.MinValue;
                }
                try
                {
                    // Both values are whole minutes. For example, a duration of 10 is stored as
                    // "00:10:00".
                    itask.GetIdleWait(out ushort duration, out ushort deadline);
                    _task.IdleDuration = new TimeSpan(0, duration, 0).ToString();
                    _task.IdleDeadline = new TimeSpan(0, deadline, 0).ToString();
                }
                catch
                {
                    _task.IdleDuration = new TimeSpan().ToString();
                    // When reading fails, both idle values are stored as the zero span "00:00:00".
                    _task.IdleDeadline = _task.IdleDuration;
                }
                try
                {
                    _task.LastRunTime = SystemTimeToDateTime(itask.MostRecentRunTime);
                }
                catch
                {
                    _task.LastRunTime = DateTime.MinValue;
                }
                try
                {
                    _task.Status = ConvertStatus(itask.Status).ToString();
                }
                catch
                {
                    _task.Status = StTaskStatus.Unknown.ToString();
                }
                try
                {
                    // The exit code is reinterpreted as a signed int, so values with the high bit
                    // set are stored as negative numbers.
                    _task.LastTaskResult = (int)itask.ExitCode;
                }
                catch
                {
                    _task.LastTaskResult = 0;
                }
                try
                {
                    _task.Description = itask.Comment;
                }
                catch
                {
                    _task.Description = "";
                }
                try
                {
                    _task.Author = itask.Creator;
                }
                catch
                {
                    _task.Author = "";
                }
                try
                {
                    // The mask 0x3FF7 clears bit 0x8 and every bit above bit 13 before the value
                    // is cast. unchecked lets a uint that does not fit the enum still convert;
                    // unnamed bits then appear as a number in the string.
                    _task.Flags = unchecked((StTaskFlags)((uint)itask.Flags & 0x3FF7)).ToString();
                }
                catch
                {
                    _task.Flags = StTaskFlags.None.ToString();
                }
                try
                {
                    _task.Priority = ConvertPriority(itask.Priority).ToString();
                }
                catch
                {
                    // On failure, the priority defaults to Normal1, which is the same name
                    // ConvertPriority gives to NORMAL_PRIORITY_CLASS.
                    _task.Priority = TaskPriority.Normal1.ToString();
                }
                try
                {
                    // Milliseconds are split into whole seconds and the rest. For example, 90500
                    // ms becomes 90 s and 500 ms, stored as "00:01:30.5000000".
                    _task.ExecutionTimeLimit = new TimeSpan(0, 0, 0, (int)(itask.MaxRunTimeMilliseconds / 1000),
                        (int)(itask.MaxRunTimeMilliseconds % 1000)).ToString();
                }
                catch
                {
                    _task.ExecutionTimeLimit = new TimeSpan().ToString();
                }
                try
                {
                    // On 1.0 this property holds the account name. The principal fields that 2.0
                    // fills stay unset on this path.
                    _task.UserId = itask.GetAccountInformation();
                }
                catch
                {
                    _task.UserId = "";
                }
            }
            catch { }
        }

        /// <summary>
        /// Create new TaskCom wrapper object.
        /// </summary>
        /// <param name="task">IRegisteredTask instance reference.</param>
        internal TaskCom(IRegisteredTask task)
        {
            // The reference is kept so triggers and actions can be read later from the definition.
            itask2 = task;
            // create service-specific string values

            StTaskFlags taskFlags = StTaskFlags.None;

            // name of the scheduled task
            try
            {
                _task.Path = task.Path;
            }
            catch
            {
                _task.Path = string.Empty;
            }
            // This runs even when the path could not be read; the parent is then derived from an
            // empty string.
            _task.ParentPath = FolderCom.GetParentFromPath(_task.Path);

            // indicates the operational state of the task
            try
            {
                _task.Status = ConvertStatus(task.State).ToString();
            }
            catch
            {
                _task.Status = StTaskStatus.Unknown.ToString();
            }

            // indicates whether the task is enabled
            try
            {
                // A disabled registration adds Disabled. The settings check below can add the same
                // flag again, which has no further effect on the flag set.
                if (!task.Enabled)
                {
                    taskFlags |= StTaskFlags.Disabled;
                }
            }
            catch { }

            // indicates the last time the task was run
            try
            {
                // Times before 1900 are stored as DateTime.MinValue, so unset times share one
                // value.
                _task.LastRunTime = ValidateDate(task.LastRunTime);
            }
            catch
            {
                _task.LastRunTime = DateTime.MinValue;
            }

            // indicates the results that were returned the last time the task was run
            try
            {
                _task.LastTaskResult = task.LastTaskResult;
            }
            catch
            {
                _task.LastTaskResult = 0;
            }

            // indicates the number of times the registered task missed a scheduled run
            try
            {
                _task.NumberOfMissedRuns = task.NumberOfMissedRuns;
            }
            catch
            {
                _task.NumberOfMissedRuns = 0;
            }

            // indicates the time when the registered task is next scheduled to run
            try
            {
                _task.NextRunTime = ValidateDate(task.NextRunTime);
            }
            catch
            {
                _task.NextRunTime = DateTime.MinValue;
            }

            // Gets the collection of defined actions and their corresponding triggers.
            ITaskDefinition taskDefinition = null;
            // A failure here leaves taskDefinition null. The settings and principal blocks then
            // throw on first use and fall into their catch blocks, which apply defaults.
            try
            {
                taskDefinition = task.Definition;
            }
            catch { }

            #region RegistrationInfo

            // Gets the registration information used to describe a registered task
            try
            {
                // Only this block checks for null. When the definition is missing, it leaves the
                // registration fields unset instead of writing defaults.
                if (taskDefinition != null)
                {
                    IRegistrationInfo registrationInfo = taskDefinition.RegistrationInfo;
                    try
                    {
                        _task.Description = registrationInfo.Description;
                    }
                    catch
                    {
                        _task.Description = string.Empty;
                    }
                    try
                    {
                        _task.Author = registrationInfo.Author;
                    }
                    catch
                    {
                        _task.Author = string.Empty;
                    }
                    try
                    {
                        _task.Version = registrationInfo.Version;
                    }
                    catch
                    {
                        _task.Version = string.Empty;
                    }
                    try
                    {
                        _task.CreationDate = DecodeDateTime(registrationInfo.Date);
                    }
                    catch
                    {
                        _task.CreationDate = DateTime.MinValue;
                    }
                    try
                    {
                        _task.Documentation = registrationInfo.Documentation;
                    }
                    catch
                    {
                        _task.Documentation = string.Empty;
                    }
                    try
                    {
                        _task.Uri = registrationInfo.URI;
                    }
                    catch
                    {
                        _task.Uri = string.Empty;
                    }
                    try
                    {
                        _task.Source = registrationInfo.Source;
                    }
                    catch
                    {
                        _task.Source = string.Empty;
                    }
                    registrationInfo = null;
                }
            }
            catch
            {
                // This outer catch restores every registration field together, because an
                // exception here can occur after some fields were already written.
                _task.Description = _task.Author = _task.Version = _task.Documentation = _task.Uri = _task.Source = string.Empty;
                _task.CreationDate = DateTime.MinValue;
            }
            #endregion

            #region TaskSettings

            // definition settings
            try
            {
                // If the definition is null, this throws, and the catch at the end of this region
                // writes all setting defaults.
                ITaskSettings settings = taskDefinition.Settings;

                // specifies the interval between task restart attempts.
                try
                {
                    // The duration comes from the API as text and is decoded, then stored again in
                    // TimeSpan format. An unreadable value becomes "00:00:00".
                    _task.RestartInterval = DecodeTimeSpan(settings.RestartInterval).ToString();
                }
                catch
                {
                    _task.RestartInterval = new TimeSpan().ToString();
                }

                // specifies the number of times that the Task Scheduler will attempt to restart the task.
                try
                {
                    _task.RestartCount = settings.RestartCount;
                }
                catch
                {
                    _task.RestartCount = 0;
                }

                // specifies the policy that defines how the Task Scheduler handles multiple instances of the task.
                try
                {
                    _task.MultipleInstancePolicy = settings.MultipleInstances.ToString();
                }
                catch
                {
                    _task.MultipleInstancePolicy = TaskInstancesPolicy.Parallel.ToString();
                }

                // specifies the amount of time that the Task Scheduler will wait before deleting the task after it expires.
                try
                {
                    _task.DeleteExpiredTaskAfter = DecodeTimeSpan(settings.DeleteExpiredTaskAfter).ToString();
                }
                catch
                {
                    _task.DeleteExpiredTaskAfter = new TimeSpan().ToString();
                }

                // specifies the priority level of the task. Priority must be an integer value from 0 (highest priority) to 10 (lowest priority).
                try
                {
                    // The value is stored as the plain name or number of the setting, not mapped
                    // through ConvertPriority as on the 1.0 path.
                    _task.Priority = settings.Priority.ToString();
                }
                catch
                {
                    _task.Priority = TaskPriority.Normal1.ToString();
                }

                // indicates which version of Task Scheduler this task is compatible with.
                try
                {
                    _task.Compatibility = settings.Compatibility.ToString();
                }
                catch
                {
                    _task.Compatibility = TaskCompatibility.V1.ToString();
                }

                // Collects the task setting flags
                try
                {
                    if (settings.AllowDemandStart)
                    {
                        taskFlags |= StTaskFlags.AllowDemandStart;
                    }
                }
                catch { }
                try
                {
                    if (settings.StopIfGoingOnBatteries)
                    {
                        taskFlags |= StTaskFlags.StopIfGoingOnBatteries;
                    }
                }
                catch { }
                try
                {
                    if (settings.DisallowStartIfOnBatteries)
                    {
                        taskFlags |= StTaskFlags.DisallowStartIfOnBatteries;
                    }
                }
                catch { }
                try
                {
                    if (settings.AllowHardTerminate)
                    {
                        taskFlags |= StTaskFlags.AllowHardTerminate;
                    }
                }
                catch { }
                try
                {
                    if (settings.StartWhenAvailable)
                    {
                        taskFlags |= StTaskFlags.StartWhenAvailable;
                    }
                }
                catch { }
                try
                {
                    if (settings.RunOnlyIfNetworkAvailable)
                    {
                        taskFlags |= StTaskFlags.RunOnlyIfNetworkAvailable;
                    }
                }
                catch { }
                // Indicates if the task will be eligible for running.
                try
                {
                    if (!settings.Enabled)
                    {
                        taskFlags |= StTaskFlags.Disabled;
                    }
                }
                catch { }
                // Indicates whether the task is hidden in the Task Scheduler UI.
                try
                {
                    if (settings.Hidden)
                    {
                        taskFlags |= StTaskFlags.Hidden;
                    }
                }
                catch { }
                try
                {
                    if (settings.RunOnlyIfIdle)
                    {
                        taskFlags |= StTaskFlags.RunOnlyIfIdle;
                    }
                }
                catch { }
                try
                {
                    if (settings.WakeToRun)
                    {
                        taskFlags |= StTaskFlags.WakeToRun;
                    }
                }
                catch { }

                // Gets the extended settings
                try
                {
                    // The cast fails on systems whose settings object lacks the extended
                    // interface. The catch then skips both extended flags.
                    ITaskSettings2 settings2 = (ITaskSettings2)settings;
                    try
                    {
                        if (settings2.DisallowStartOnRemoteAppSession)
                        {
                            taskFlags |= StTaskFlags.DisallowStartOnRemoteAppSession;
                        }
                    }
                    catch { }
                    // This read has no try of its own. If it throws, the
                    // DisallowStartOnRemoteAppSession flag already added is kept.
                    if (settings2.UseUnifiedSchedulingEngine)
                    {
                        taskFlags |= StTaskFlags.UseUnifiedSchedulingEngine;
                    }
                }
                catch { }
                settings = null;
            }
            catch
            {
                // Any failure while reading settings also resets taskFlags to None. This drops
                // flags set earlier, including Disabled from the Enabled check above.
                _task.RestartInterval = _task.DeleteExpiredTaskAfter = new TimeSpan().ToString();
                _task.RestartCount = 0;
                _task.MultipleInstancePolicy = TaskInstancesPolicy.Parallel.ToString();
                _task.Priority = TaskPriority.Normal1.ToString();
                _task.Compatibility = TaskCompatibility.V1.ToString();
                taskFlags = StTaskFlags.None;
            }
            #endregion

            #region Task Principal
            // Gets the security credentials for a registered task, along with the security credentials that the Task Scheduler service will use to start the task.
            try
            {
                // If the definition is null, this throws, and the region's outer catch writes all
                // principal defaults.
                IPrincipal principal = taskDefinition.Principal;
                try
                {
                    _task.PrincipalId = principal.Id;
                }
                catch
                {
                    _task.PrincipalId = string.Empty;
                }
                try
                {
                    _task.PrincipalName = principal.DisplayName;
                }
                catch
                {
                    _task.PrincipalName = string.Empty;
                }
                try
                {
                    _task.UserId = principal.UserId;
                }
                catch
                {
                    _task.UserId = string.Empty;
                }
                try
                {
                    _task.LogonType = principal.LogonType.ToString();
                }
                catch
                {
                    _task.LogonType = TaskLogonType.None.ToString();
                }
                try
                {
                    _task.GroupId = principal.GroupId;
                }
                catch
                {
                    _task.GroupId = string.Empty;
                }
                try
                {
                    _task.RunLevel = principal.RunLevel.ToString();
                }
                catch
                {
                    // When reading fails, the run level defaults to Highest, not to the
                    // least-privileged level.
                    _task.RunLevel = TaskRunLevel.Highest.ToString();
                }
                try
                {
                    // The cast to the extended principal interface can fail. Both extended fields
                    // then fall back to their defaults.
                    IPrincipal2 principal2 = (IPrincipal2)principal;
                    try
                    {
                        _task.TokenSidType = principal2.ProcessTokenSidType.ToString();
                    }
                    catch
                    {
                        _task.TokenSidType = TaskProcessTokenSidType.None.ToString();
                    }
                    try
                    {
                        _task.RequiredPrivileges = GetRequiredPrivileges(principal2);
                    }
                    catch
                    {
                        _task.RequiredPrivileges = string.Empty;
                    }
                }
                catch
                {
                    _task.TokenSidType = TaskProcessTokenSidType.None.ToString();
                    _task.RequiredPrivileges = string.Empty;
                }

                principal = null;
            }
            catch
            {
                _task.PrincipalId = _task.PrincipalName = _task.UserId = _task.GroupId = string.Empty;
                _task.LogonType = TaskLogonType.None.ToString();
                _task.RunLevel = TaskRunLevel.Highest.ToString();
                _task.TokenSidType = TaskProcessTokenSidType.None.ToString();
                _task.RequiredPrivileges = string.Empty;
            }
            #endregion

            // The combined flags are written only here, after every settings read, so every path
            // through the constructor ends with a value.
            _task.Flags = taskFlags.ToString();

        }
        /// <summary>
        /// Get tasks triggers list.
        /// </summary>
        /// <returns>
        /// List of <see cref="TriggerCom"/> class instances.
        /// </returns>
        public List<TriggerCom> GetTriggers()
        {
            // Lazy fill: the definition is read at most once per wrapper, the first time triggers
            // are requested.
            if (_triggers == null)
            {
                FillTriggers();
            }
            return _triggers;
        }
        /// <summary>
        /// Get task actions list.
        /// </summary>
        /// <returns>
        /// List of <see cref="ActionCom"/> class instances.
        /// </returns>
        public List<ActionCom> GetActions()
        {
            // Lazy fill, same as for triggers. The result can still be null when no interface was
            // obtained.
            if (_actions == null)
            {
                FillActions();
            }
            return _actions;
        }

        private void FillTriggers()
        {
            // if ITask2
            if (itask2 != null)
            {
                _triggers = new List<TriggerCom>();
                try
                {
                    foreach (ITrigger trigger in itask2.Definition.Triggers)
                    {
                        // If enumeration fails partway, the triggers added so far are kept.
                        _triggers.Add(new TriggerCom(_task.Path, trigger));
                    }
                }
                catch { }
            }
            // else if ITask
            else if (itask != null)
            {
                _triggers = new List<TriggerCom>();
                try
                {
                    ushort count = itask.TriggerCount;
                    // 1.0 triggers are addressed by index from 0 to count - 1. An index that fails
                    // to load is skipped, and the following ones are still read.
                    for (ushort i = 0; i < count; i++)
                    {
                        try
                        {
                            _triggers.Add(new TriggerCom(_task.Path, itask, i));
                        }
                        catch { }
                    }
                }
                catch { }
            }
        }

        private void FillActions()
        {
            // if ITask2
            if (itask2 != null)
            {
                _actions = new List<ActionCom>();
                try
                {
                    foreach (IAction trigger in itask2.Definition.Actions)
                    {
                        _actions.Add(new ActionCom(_task.Path, trigger));
                    }
                }
                catch { }
            }
            // else if ITask
            else if (itask != null)
            {
                _actions = new List<ActionCom>();
                try
                {
                    // A 1.0 task has one command, so the list never holds more than one action on
                    // this path.
                    _actions.Add(new ActionCom(_task.Path, itask));
                }
                catch { }
            }
        }

        /// <summary>
        /// The task record is queued before its triggers and actions, so the queue always lists a
        /// parent ahead of its children.
        /// </summary>
        public void Store(ScheduledTasks scheduledTasks, Script.Message message)
        {

            // store task
            scheduledTasks.RealmObjects.Enqueue((Database.IRealmObjectCache)_task);

            // get triggers including idle 
            List<TriggerCom> triggers = GetTriggers();
            // A null list occurs when no interface handle exists. In that case only the task
            // record is queued.
            if (triggers != null)
            {
                foreach (TriggerCom trigger in triggers)
                {
                    trigger.Store(scheduledTasks);
                }
            }

            // get actions list
            List<ActionCom> actions = GetActions();
            if (actions != null)
            {
                foreach (ActionCom action in actions)
                {
                    action.Store(scheduledTasks);
                }
            }
        }

        private DateTime SystemTimeToDateTime(SYSTEMTIME t)
        {
            try
            {
                // Any component out of range throws and gives DateTime.MinValue. A zeroed
                // SYSTEMTIME, with month 0, is one such case.
                return new DateTime((int)t.Year, (int)t.Month, (int)t.Day, (int)t.Hour, (int)t.Minute, (int)t.Second, (int)t.Milliseconds);
            }
            catch
            {
                return DateTime.MinValue;
            }
        }
        /// <summary>
        /// Converts task status value.
        /// </summary>
        /// <param name="status">Original status value from WORK_ITEM_STATUS enumeration (for ITask).</param>
        /// <returns>Converted status.</returns>
        private StTaskStatus ConvertStatus(WORK_ITEM_STATUS status)
        {
            switch (status)
            {
                case WORK_ITEM_STATUS.SCHED_S_TASK_DISABLED:
                    return StTaskStatus.Disabled;

                case WORK_ITEM_STATUS.SCHED_S_TASK_HAS_NOT_RUN:
                    return StTaskStatus.NotRunYet;

                case WORK_ITEM_STATUS.SCHED_S_TASK_NO_MORE_RUNS:
                    return StTaskStatus.NoMoreRuns;

                case WORK_ITEM_STATUS.SCHED_S_TASK_NO_VALID_TRIGGERS:
                    return StTaskStatus.NoValidTriggers;

                case WORK_ITEM_STATUS.SCHED_S_TASK_NOT_SCHEDULED:
                    return StTaskStatus.NotScheduled;

                case WORK_ITEM_STATUS.SCHED_S_TASK_READY:
                    return StTaskStatus.Ready;

                case WORK_ITEM_STATUS.SCHED_S_TASK_RUNNING:
                    return StTaskStatus.Running;

                case WORK_ITEM_STATUS.SCHED_S_TASK_TERMINATED:
                    return StTaskStatus.Stopped;

            }
            // Any status outside the listed codes maps to Unknown.
            return StTaskStatus.Unknown;
        }
        /// <summary>
        /// Converts task status value.
        /// </summary>
        /// <param name="status">Original status value from TaskState enumeration (for IRegisteredTask).</param>
        /// <returns>Converted status.</returns>
        private StTaskStatus ConvertStatus(TaskState status)
        {
            // A direct cast: it depends on StTaskStatus having the same numeric values as
            // TaskState. A value without a name is stored as its number.
            return (StTaskStatus)status;
        }
        /// <summary>
        /// Converts task priority value.
        /// </summary>
        /// <param name="priority">Original priority value from PRIORITY_CLASS enumeration (for ITask).</param>
        /// <returns>Converted priority.</returns>
        private TaskPriority ConvertPriority(PRIORITY_CLASS priority)
        {
            switch (priority)
            {
                case PRIORITY_CLASS.REALTIME_PRIORITY_CLASS:
                    return TaskPriority.Realtime;

                case PRIORITY_CLASS.HIGH_PRIORITY_CLASS:
                    return TaskPriority.High;

                case PRIORITY_CLASS.ABOVE_NORMAL_PRIORITY_CLASS:
                    return TaskPriority.AboveNormal1;

                case PRIORITY_CLASS.NORMAL_PRIORITY_CLASS:
                    return TaskPriority.Normal1;

                case PRIORITY_CLASS.BELOW_NORMAL_PRIORITY_CLASS:
                    return TaskPriority.BelowNormal1;

                case PRIORITY_CLASS.IDLE_PRIORITY_CLASS:
                    return TaskPriority.Idle;
            }

            // Priority classes not listed above map to Normal2, which keeps them distinct from a
            // real NORMAL_PRIORITY_CLASS (Normal1).
            return TaskPriority.Normal2;
        }
        /// <summary>
        /// Fill privileges information to string.
        /// </summary>
        /// <param name="ip2">An instance of <see cref="IPrincipal2"/> interface.</param>
        /// <returns>Required privileges in a single string.</returns>
        private string GetRequiredPrivileges(IPrincipal2 ip2)
        {
            //required privilege count
            string result = "";
            try
            {
                int count = ip2.RequiredPrivilegeCount;
                // The names are joined with ", ". For example, privileges A and B give "A, B". An
                // entry that fails to read is skipped, and a failing count gives "".
                for (int i = 0; i < count; i++)
                {
                    try
                    {
                        string item = ip2.GetRequiredPrivilege(i);
                        if (result.Length > 0)
                        {
                            result += ", ";
                        }
                        result += item;
                    }
                    catch { }
                }
            }
            catch { }
            return result;
        }

        /// <summary>
        /// Validates date and time. Dates before the year 1900 are treated as invalid.
        /// </summary>
        /// <param name="d">An original date and time.</param>
        /// <returns>Original date and time if valid or <see cref="DateTime.MinValue"/> if not.</returns>
        private DateTime ValidateDate(DateTime d)
        {
            // Any date before 1900 is replaced by DateTime.MinValue. Dates from 1900 onward are
            // returned unchanged.
            if (d.Year < 1900)
            {
                return DateTime.MinValue;
            }
            return d;
        }

    }
    #endregion

}
