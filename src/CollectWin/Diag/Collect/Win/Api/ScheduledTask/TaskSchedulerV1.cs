/*
 * Declares the managed side of Task Scheduler 1.0: structs and enums whose layout and values must
 * match the native ones exactly, and the COM interfaces behind them. ITaskScheduler.Enum gives an
 * IEnumWorkItems whose Next yields work item names. Activate turns a name into an ITask, whose
 * GetTrigger returns an ITaskTrigger per trigger index. The type-dependent trigger data is read
 * through TRIGGER_TYPE_UNION.
 */
using System;
using System.Runtime.InteropServices;

namespace Diag.Collect.Win.Api.ScheduledTask
{
    // Task Scheduler 1.0 (mstask.h): IUnknown interfaces, so every slot is declared in the
    // header's order; slots the code does not call are declared as placeholders.

    /// <summary>Date and time as the Task Scheduler 1.0 API reports it (SYSTEMTIME).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SYSTEMTIME
    {
        public ushort Year;
        public ushort Month;
        /// <summary>
        /// Eight sequential ushorts give the native 16-byte layout; DayOfWeek counts from 0 for
        /// Sunday, and Month runs from 1 to 12.
        /// </summary>
        public ushort DayOfWeek;
        public ushort Day;
        public ushort Hour;
        public ushort Minute;
        public ushort Second;
        public ushort Milliseconds;
    }

    /// <summary>Status of a work item (the SCHED_S_TASK_* codes).</summary>
    public enum WORK_ITEM_STATUS : uint
    {
        /// <summary>
        /// These are success HRESULTs (high bit clear, facility 4), so a status arrives as a value
        /// and no COMException is thrown for it.
        /// </summary>
        SCHED_S_TASK_READY = 0x00041300,
        SCHED_S_TASK_RUNNING = 0x00041301,
        SCHED_S_TASK_DISABLED = 0x00041302,
        SCHED_S_TASK_HAS_NOT_RUN = 0x00041303,
        SCHED_S_TASK_NO_MORE_RUNS = 0x00041304,
        SCHED_S_TASK_NOT_SCHEDULED = 0x00041305,
        SCHED_S_TASK_TERMINATED = 0x00041306,
        SCHED_S_TASK_NO_VALID_TRIGGERS = 0x00041307,
    }

    /// <summary>Process priority classes a Task Scheduler 1.0 task runs at.</summary>
    public enum PRIORITY_CLASS : uint
    {
        /// <summary>
        /// The Win32 process priority class flags; a task holds exactly one of them, so this is not
        /// a Flags enum.
        /// </summary>
        NORMAL_PRIORITY_CLASS = 0x00000020,
        IDLE_PRIORITY_CLASS = 0x00000040,
        HIGH_PRIORITY_CLASS = 0x00000080,
        REALTIME_PRIORITY_CLASS = 0x00000100,
        BELOW_NORMAL_PRIORITY_CLASS = 0x00004000,
        ABOVE_NORMAL_PRIORITY_CLASS = 0x00008000,
    }

    /// <summary>
    /// Bits combine, e.g. 0x1 | 0x4 = 0x5 is a disabled trigger that has an end date.
    /// </summary>
    [Flags]
    public enum TASK_TRIGGER_FLAG : uint
    {
        TASK_TRIGGER_FLAG_HAS_END_DATE = 0x1,
        TASK_TRIGGER_FLAG_KILL_AT_DURATION_END = 0x2,
        TASK_TRIGGER_FLAG_DISABLED = 0x4,
    }

    /// <summary>
    /// An int-sized enum matching the native enum's four bytes. The last three types carry no data
    /// in TRIGGER_TYPE_UNION.
    /// </summary>
    public enum TASK_TRIGGER_TYPE
    {
        TASK_TIME_TRIGGER_ONCE = 0,
        TASK_TIME_TRIGGER_DAILY = 1,
        TASK_TIME_TRIGGER_WEEKLY = 2,
        TASK_TIME_TRIGGER_MONTHLYDATE = 3,
        TASK_TIME_TRIGGER_MONTHLYDOW = 4,
        TASK_EVENT_TRIGGER_ON_IDLE = 5,
        TASK_EVENT_TRIGGER_AT_SYSTEMSTART = 6,
        TASK_EVENT_TRIGGER_AT_LOGON = 7,
    }

    /// <summary>One week of a month (TASK_FIRST_WEEK … TASK_LAST_WEEK).</summary>
    public enum WeekOfMonth : ushort
    {
        /// <summary>
        /// An ordinal from 1 to 5, not a bit mask: Third is 3 here but 0x04 in WeekMask, so the two
        /// must not be cast into each other.
        /// </summary>
        First = 1,
        Second = 2,
        Third = 3,
        Fourth = 4,
        Last = 5,
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DAILY
    {
        /// <summary>
        /// A value of 2 means the trigger fires every other day.
        /// </summary>
        public ushort DaysInterval;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct WEEKLY
    {
        public ushort WeeksInterval;
        public DayMask rgfDaysOfTheWeek;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct MONTHLYDATE
    {
        /// <summary>
        /// One bit per day of the month, bit 0 for day 1, so day 31 is bit 30 (0x40000000).
        /// </summary>
        public uint rgfDays;
        public MonthMask rgfMonths;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct MONTHLYDOW
    {
        /// <summary>
        /// Only one week is chosen here, while the day and month masks may hold several bits each.
        /// </summary>
        public WeekOfMonth wWhichWeek;
        public DayMask rgfDaysOfTheWeek;
        public MonthMask rgfMonths;
    }

    /// <summary>The type-dependent part of TASK_TRIGGER.</summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct TRIGGER_TYPE_UNION
    {
        /// <summary>
        /// All members overlap at offset 0, so the union is as large as its largest member:
        /// MONTHLYDATE's uint and ushort, padded to 8 bytes. Only the member that matches the
        /// trigger's type holds meaningful data.
        /// </summary>
        [FieldOffset(0)] public DAILY Daily;
        [FieldOffset(0)] public WEEKLY Weekly;
        [FieldOffset(0)] public MONTHLYDATE MonthlyDate;
        [FieldOffset(0)] public MONTHLYDOW MonthlyDOW;
    }

    [ComImport, Guid("148BD528-A2AB-11CE-B11F-00AA00530503"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEnumWorkItems
    {
        /// <summary>
        /// Returns the raw HRESULT rather than throwing, so the caller can tell S_OK (all requested
        /// names fetched) from S_FALSE (fewer, the end of the list). The out pointer addresses
        /// pceltFetched string pointers, and the caller must free each string and the array with
        /// CoTaskMemFree.
        /// </summary>
        [PreserveSig]
        int Next(uint celt, out IntPtr rgpwszNames, out uint pceltFetched);

        void Skip(uint celt);

        void Reset();

        [return: MarshalAs(UnmanagedType.Interface)]
        IEnumWorkItems Clone();
    }

    [ComImport, Guid("148BD527-A2AB-11CE-B11F-00AA00530503"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ITaskScheduler
    {
        void SetTargetComputer([MarshalAs(UnmanagedType.LPWStr)] string pwszComputer);

        [return: MarshalAs(UnmanagedType.LPWStr)]
        string GetTargetComputer();

        [return: MarshalAs(UnmanagedType.Interface)]
        IEnumWorkItems Enum();

        /// <summary>
        /// riid must be ITask's IID for the returned pointer to be used as ITask.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        ITask Activate([MarshalAs(UnmanagedType.LPWStr)] string pwszName, [In] ref Guid riid);

        void Delete([MarshalAs(UnmanagedType.LPWStr)] string pwszName);

        [return: MarshalAs(UnmanagedType.IUnknown)]
        object NewWorkItem([MarshalAs(UnmanagedType.LPWStr)] string pwszTaskName, [In] ref Guid rclsid, [In] ref Guid riid);

        void AddWorkItem([MarshalAs(UnmanagedType.LPWStr)] string pwszTaskName, [MarshalAs(UnmanagedType.IUnknown)] object pWorkItem);

        /// <summary>
        /// Also PreserveSig, so a nonzero result means "not of this type" and does not raise an
        /// exception.
        /// </summary>
        [PreserveSig]
        int IsOfType([MarshalAs(UnmanagedType.LPWStr)] string pwszName, [In] ref Guid riid);
    }

    [ComImport, Guid("148BD52B-A2AB-11CE-B11F-00AA00530503"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ITaskTrigger
    {
        void SetTrigger([In] ref TASK_TRIGGER pTrigger);

        /// <summary>
        /// A getter-only property takes one vtable slot, the same as the matching Get method.
        /// Adding a setter or reordering members would shift every later slot.
        /// </summary>
        TASK_TRIGGER Trigger { get; }

        string TriggerString { [return: MarshalAs(UnmanagedType.LPWStr)] get; }
    }

    /// <summary>A Task Scheduler 1.0 task: IScheduledWorkItem's slots, then ITask's own.</summary>
    [ComImport, Guid("148BD524-A2AB-11CE-B11F-00AA00530503"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ITask
    {
        // IScheduledWorkItem
        [return: MarshalAs(UnmanagedType.Interface)]
        ITaskTrigger CreateTrigger(out ushort piNewTrigger);

        void DeleteTrigger(ushort iTrigger);

        /// <summary>
        /// Trigger indexes run from 0 to TriggerCount − 1 for GetTrigger and GetTriggerString.
        /// </summary>
        ushort TriggerCount { get; }

        [return: MarshalAs(UnmanagedType.Interface)]
        ITaskTrigger GetTrigger(ushort iTrigger);

        [return: MarshalAs(UnmanagedType.LPWStr)]
        string GetTriggerString(ushort iTrigger);

        /// <summary>
        /// pCount gives the largest number of times wanted and returns how many were found. The
        /// SYSTEMTIME array is allocated by COM and must be freed by the caller.
        /// </summary>
        void GetRunTimes(IntPtr pstBegin, IntPtr pstEnd, ref ushort pCount, out IntPtr rgstTaskTimes);

        SYSTEMTIME NextRunTime { get; }

        void SetIdleWait(ushort wIdleMinutes, ushort wDeadlineMinutes);

        void GetIdleWait(out ushort pwIdleMinutes, out ushort pwDeadlineMinutes);

        void Run();

        void Terminate();

        void EditWorkItem(IntPtr hParent, uint dwReserved);

        SYSTEMTIME MostRecentRunTime { get; }

        WORK_ITEM_STATUS Status { get; }

        uint ExitCode { get; }

        void SetComment([MarshalAs(UnmanagedType.LPWStr)] string pwszComment);

        string Comment { [return: MarshalAs(UnmanagedType.LPWStr)] get; }

        void SetCreator([MarshalAs(UnmanagedType.LPWStr)] string pwszCreator);

        string Creator { [return: MarshalAs(UnmanagedType.LPWStr)] get; }

        void SetWorkItemData(ushort cbData, IntPtr rgbData);

        /// <summary>
        /// The buffer of pcbData bytes is allocated by COM and must be freed by the caller.
        /// </summary>
        void GetWorkItemData(out ushort pcbData, out IntPtr prgbData);

        void SetErrorRetryCount(ushort wRetryCount);

        ushort ErrorRetryCount { get; }

        void SetErrorRetryInterval(ushort wRetryInterval);

        ushort ErrorRetryInterval { get; }

        void SetFlags(uint dwFlags);

        uint Flags { get; }

        /// <summary>
        /// The password is an IntPtr, so IntPtr.Zero can be passed as a null pointer.
        /// </summary>
        void SetAccountInformation([MarshalAs(UnmanagedType.LPWStr)] string pwszAccountName, IntPtr pwszPassword);

        [return: MarshalAs(UnmanagedType.LPWStr)]
        string GetAccountInformation();

        // ITask
        void SetApplicationName([MarshalAs(UnmanagedType.LPWStr)] string pwszApplicationName);

        string ApplicationName { [return: MarshalAs(UnmanagedType.LPWStr)] get; }

        void SetParameters([MarshalAs(UnmanagedType.LPWStr)] string pwszParameters);

        string Parameters { [return: MarshalAs(UnmanagedType.LPWStr)] get; }

        void SetWorkingDirectory([MarshalAs(UnmanagedType.LPWStr)] string pwszWorkingDirectory);

        string WorkingDirectory { [return: MarshalAs(UnmanagedType.LPWStr)] get; }

        void SetPriority(PRIORITY_CLASS dwPriority);

        PRIORITY_CLASS Priority { get; }

        void SetTaskFlags(uint dwFlags);

        uint TaskFlags { get; }

        void SetMaxRunTime(uint dwMaxRunTimeMS);

        /// <summary>
        /// A time limit in milliseconds, e.g. 3600000 for one hour.
        /// </summary>
        uint MaxRunTimeMilliseconds { get; }
    }
}
