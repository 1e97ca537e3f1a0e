/*
 * Declares managed views of the Task Scheduler 2.0 COM object model, with enums that carry its
 * native values and two enums that hold Task Scheduler 1.0 statuses and flags. The interfaces
 * chain together: an ITaskService is connected, folders are reached through GetFolder and
 * GetFolders, tasks through GetTasks, and each IRegisteredTask exposes its Definition. Triggers
 * and actions come back as base ITrigger or IAction objects and are cast to the specific interface
 * that their Type names before the rest can be read. Settings and principal extend the same way
 * through ITaskSettings2 and IPrincipal2. Creating a task runs the other way: NewTask, fill in the
 * definition, then RegisterTaskDefinition on a folder.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Diag.Collect.Win.Api.ScheduledTask
{
    // Task Scheduler 2.0 (taskschd.h). Every interface there is dual, so these are bound through
    // IDispatch by member name: only the members the code uses are declared, and their order
    // does not matter. The GUIDs are the interfaces' IIDs, used when casting between them.
    // The collections are enumerated through their _NewEnum (DISPID_NEWENUM), which the runtime
    // binds to IEnumerable for a COM object.

    public enum TaskTriggerType2
    {
        /// <summary>
        /// Apart from the undefined -1, these are the native TASK_TRIGGER_TYPE2 numbers, so a Type
        /// read from ITrigger needs no mapping. The member picks the interface the trigger can be
        /// cast to; for example, Boot (8) goes to IBootTrigger and MonthlyDOW (5) to
        /// IMonthlyDOWTrigger.
        /// </summary>
        TriggerTypeUndefined = -1,
        Event = 0,
        Time = 1,
        Daily = 2,
        Weekly = 3,
        Monthly = 4,
        MonthlyDOW = 5,
        Idle = 6,
        Registration = 7,
        Boot = 8,
        Logon = 9,
        SessionStateChange = 11,
        Custom = 12,
    }

    /// <summary>TASK_STATE.</summary>
    public enum TaskState
    {
        /// <summary>
        /// These are the numbers IRegisteredTask.State returns.
        /// </summary>
        Unknown = 0,
        Disabled = 1,
        Queued = 2,
        Ready = 3,
        Running = 4,
    }

    /// <summary>
    /// Status of a task; the first five match TaskState, the rest are the Task Scheduler 1.0
    /// statuses that TaskState lacks.
    /// </summary>
    public enum StTaskStatus
    {
        Unknown = 0,
        Disabled = 1,
        Queued = 2,
        Ready = 3,
        Running = 4,
        /// <summary>
        /// These continue past TaskState's highest value, 4, so a TaskState converts to this enum
        /// by its number unchanged.
        /// </summary>
        NotRunYet = 5,
        NoMoreRuns = 6,
        NoValidTriggers = 7,
        NotScheduled = 8,
        Stopped = 9,
    }

    /// <summary>
    /// Task flags: the low bits are the Task Scheduler 1.0 TASK_FLAG_* bits, the high ones the 2.0
    /// settings that have no 1.0 flag.
    /// </summary>
    [Flags]
    public enum StTaskFlags : uint
    {
        /// <summary>
        /// Members combine with OR. For example, a hidden task that may be started on demand is
        /// 0x200 | 0x10000 = 0x10200.
        /// </summary>
        None = 0,
        Interactive = 0x1,
        DeleteWhenDone = 0x2,
        Disabled = 0x4,
        RunOnlyIfIdle = 0x10,
        KillOnIdleEnd = 0x20,
        DisallowStartIfOnBatteries = 0x40,
        StopIfGoingOnBatteries = 0x80,
        RunOnlyIfDocked = 0x100,
        Hidden = 0x200,
        RunOnlyIfNetworkAvailable = 0x400,
        RestartOnIdleResume = 0x800,
        WakeToRun = 0x1000,
        RunOnlyIfLoggedOn = 0x2000,
        /// <summary>
        /// These five stand for ITaskSettings.AllowDemandStart, AllowHardTerminate and
        /// StartWhenAvailable and for ITaskSettings2's two properties.
        /// </summary>
        AllowDemandStart = 0x10000,
        AllowHardTerminate = 0x20000,
        StartWhenAvailable = 0x40000,
        DisallowStartOnRemoteAppSession = 0x80000,
        UseUnifiedSchedulingEngine = 0x100000,
    }

    /// <summary>Task Scheduler 2.0 priority, 0 (highest) to 10 (lowest).</summary>
    public enum TaskPriority
    {
        /// <summary>
        /// These equal the numbers that ITaskSettings.Priority reads and writes; a lower number
        /// means a more urgent task.
        /// </summary>
        Realtime = 0,
        High = 1,
        AboveNormal1 = 2,
        AboveNormal2 = 3,
        Normal1 = 4,
        Normal2 = 5,
        Normal3 = 6,
        BelowNormal1 = 7,
        BelowNormal2 = 8,
        Idle = 9,
        Lowest = 10,
    }

    public enum TaskActionType
    {
        /// <summary>
        /// These are TASK_ACTION_TYPE values. Exec means the IAction casts to IExecAction,
        /// ComHandler to IComHandlerAction, SendEmail to IEmailAction and ShowMessage to
        /// IShowMessageAction.
        /// </summary>
        Exec = 0,
        ComHandler = 5,
        SendEmail = 6,
        ShowMessage = 7,
    }

    public enum TaskLogonType
    {
        /// <summary>
        /// Used both as the logonType argument of RegisterTaskDefinition and as
        /// IPrincipal.LogonType.
        /// </summary>
        None = 0,
        Password = 1,
        S4U = 2,
        InteractiveToken = 3,
        Group = 4,
        ServiceAccount = 5,
        InteractiveTokenOrPassword = 6,
    }

    public enum TaskRunLevel
    {
        /// <summary>
        /// LUA runs the task with the limited token, Highest with the most privileged token the
        /// account has.
        /// </summary>
        LUA = 0,
        Highest = 1,
    }

    public enum TaskInstancesPolicy
    {
        /// <summary>
        /// Decides what happens when the task is started while an instance of it is still running.
        /// </summary>
        Parallel = 0,
        Queue = 1,
        IgnoreNew = 2,
        StopExisting = 3,
    }

    public enum TaskCompatibility
    {
        /// <summary>
        /// Ordered so that a higher number needs a newer scheduler.
        /// </summary>
        AT = 0,
        V1 = 1,
        V2 = 2,
        V2_1 = 3,
        V2_2 = 4,
        V2_3 = 5,
        V2_4 = 6,
    }

    public enum TaskProcessTokenSidType
    {
        None = 0,
        Unrestricted = 1,
        Default = 2,
    }

    [Flags]
    public enum TaskEnumFlags
    {
        /// <summary>
        /// Passing Hidden to GetTasks also lists hidden tasks; None leaves them out.
        /// </summary>
        None = 0,
        Hidden = 1,
    }

    [Flags]
    public enum TaskCreation
    {
        /// <summary>
        /// CreateOrUpdate is Create | Update (0x2 | 0x4 = 0x6). ValidateOnly checks the definition
        /// without registering it, and Disable can be ORed in to register the task disabled.
        /// </summary>
        ValidateOnly = 0x1,
        Create = 0x2,
        Update = 0x4,
        CreateOrUpdate = 0x6,
        Disable = 0x8,
        DontAddPrincipalAce = 0x10,
        IgnoreRegistrationTriggers = 0x20,
    }

    /// <summary>
    /// Root object. Connect has to succeed before GetFolder or NewTask can be used, and Connected
    /// reports whether it has.
    /// </summary>
    [ComImport, Guid("2FABA4C7-4DA9-4013-9697-20CC3FD40F85"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ITaskService
    {
        /// <summary>
        /// A single backslash names the root folder.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        ITaskFolder GetFolder([MarshalAs(UnmanagedType.BStr)] string path);

        /// <summary>
        /// The flags argument is reserved and is passed as 0.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        ITaskDefinition NewTask(uint flags);

        /// <summary>
        /// Each argument travels as a VARIANT, and a null goes as empty; all empty connects to the
        /// local computer as the current user.
        /// </summary>
        void Connect(object serverName, object user, object domain, object password);

        bool Connected { get; }
    }

    [ComImport, Guid("8CFAC062-A080-4C15-9A88-AA7C2AF80DFC"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ITaskFolder
    {
        string Path { [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// The flags argument is reserved (0). Only direct subfolders are returned, so walking the
        /// whole tree means calling this again on each one.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        ITaskFolderCollection GetFolders(int flags);

        [return: MarshalAs(UnmanagedType.Interface)]
        IRegisteredTask GetTask([MarshalAs(UnmanagedType.BStr)] string path);

        /// <summary>
        /// Lists only the tasks directly in this folder, not those in subfolders.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IRegisteredTaskCollection GetTasks(TaskEnumFlags flags);

        /// <summary>
        /// The path is taken relative to this folder. userId, password and sddl are VARIANTs, so
        /// null sends an empty value. The returned object is the task as registered.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IRegisteredTask RegisterTaskDefinition([MarshalAs(UnmanagedType.BStr)] string path,
            [MarshalAs(UnmanagedType.Interface)] ITaskDefinition pDefinition, TaskCreation flags, object userId,
            object password, TaskLogonType logonType, object sddl);

        /// <summary>
        /// The flags argument is reserved (0).
        /// </summary>
        void DeleteTask([MarshalAs(UnmanagedType.BStr)] string path, int flags);
    }

    [ComImport, Guid("79184A66-8664-423F-97F1-637356A5D812"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ITaskFolderCollection : IEnumerable
    {
        int Count { get; }
    }

    [ComImport, Guid("86627EB4-42A7-41E4-A4D9-AC33A72F2D52"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IRegisteredTaskCollection : IEnumerable
    {
        int Count { get; }
    }

    [ComImport, Guid("9C86F320-DEE3-4DD1-B972-A303F26B061E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IRegisteredTask
    {
        string Path { [return: MarshalAs(UnmanagedType.BStr)] get; }

        TaskState State { get; }

        bool Enabled { get; }

        /// <summary>
        /// Marshalled from the COM DATE value.
        /// </summary>
        DateTime LastRunTime { get; }

        /// <summary>
        /// Read as a signed int, so codes at or above 0x80000000 come out negative; 0x80070005, for
        /// example, reads as -2147024891.
        /// </summary>
        int LastTaskResult { get; }

        int NumberOfMissedRuns { get; }

        DateTime NextRunTime { get; }

        /// <summary>
        /// From here the triggers, actions, settings and principal are reached.
        /// </summary>
        ITaskDefinition Definition { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport, Guid("F5BC8FC5-536D-4F77-B852-FBC1356FDEB6"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ITaskDefinition
    {
        IRegistrationInfo RegistrationInfo { [return: MarshalAs(UnmanagedType.Interface)] get; }

        ITriggerCollection Triggers { [return: MarshalAs(UnmanagedType.Interface)] get; }

        ITaskSettings Settings { [return: MarshalAs(UnmanagedType.Interface)] get; }

        IPrincipal Principal { [return: MarshalAs(UnmanagedType.Interface)] get; }

        IActionCollection Actions { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport, Guid("416D8B73-CB41-4EA1-805C-9BE9A5AC4A74"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IRegistrationInfo
    {
        /// <summary>
        /// Settable so a definition made by NewTask can be filled in before registration.
        /// </summary>
        string Description { get; set; }

        string Author { get; set; }

        string Version { get; }

        string Date { get; }

        string Documentation { get; }

        string URI { get; }

        string Source { get; }
    }

    [ComImport, Guid("8FD4711D-2D02-4C8C-87E3-EFF699DE127E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ITaskSettings
    {
        bool AllowDemandStart { get; }

        /// <summary>
        /// Intervals such as this one, DeleteExpiredTaskAfter and the trigger delays are ISO 8601
        /// duration strings, for example PT5M for five minutes.
        /// </summary>
        string RestartInterval { get; }

        int RestartCount { get; }

        TaskInstancesPolicy MultipleInstances { get; set; }

        bool StopIfGoingOnBatteries { get; set; }

        bool DisallowStartIfOnBatteries { get; set; }

        bool AllowHardTerminate { get; }

        bool StartWhenAvailable { get; }

        bool RunOnlyIfNetworkAvailable { get; set; }

        bool Enabled { get; set; }

        string DeleteExpiredTaskAfter { get; }

        TaskPriority Priority { get; set; }

        TaskCompatibility Compatibility { get; }

        bool Hidden { get; }

        bool RunOnlyIfIdle { get; set; }

        bool WakeToRun { get; }
    }

    [ComImport, Guid("2C05C3F0-6EED-4C05-A15F-ED7D7A98A369"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ITaskSettings2
    {
        bool DisallowStartOnRemoteAppSession { get; }

        bool UseUnifiedSchedulingEngine { get; }
    }

    [ComImport, Guid("D98D51E5-C9B4-496A-A9C1-18980261CF0F"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPrincipal
    {
        /// <summary>
        /// Whether UserId or GroupId applies depends on LogonType, with Group using GroupId.
        /// </summary>
        string Id { get; }

        string DisplayName { get; }

        string UserId { get; }

        TaskLogonType LogonType { get; set; }

        string GroupId { get; }

        TaskRunLevel RunLevel { get; set; }
    }

    [ComImport, Guid("248919AE-E345-4A6D-8AEB-E0D3165C904E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPrincipal2
    {
        TaskProcessTokenSidType ProcessTokenSidType { get; }

        int RequiredPrivilegeCount { get; }

        string GetRequiredPrivilege(int index);
    }

    [ComImport, Guid("85DF5081-1B24-4F32-878A-D9D14DF4CB77"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ITriggerCollection : IEnumerable
    {
        int Count { get; }

        [return: MarshalAs(UnmanagedType.Interface)]
        ITrigger Create(TaskTriggerType2 type);
    }

    [ComImport, Guid("7FB9ACF1-26BE-400E-85B5-294B9C75DFD6"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IRepetitionPattern
    {
        string Interval { get; }

        string Duration { get; }

        bool StopAtDurationEnd { get; }
    }

    [ComImport, Guid("09941815-EA89-4B5B-89E0-2A773801FAC3"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ITrigger
    {
        /// <summary>
        /// Decides which of the trigger interfaces below the object can be cast to.
        /// </summary>
        TaskTriggerType2 Type { get; }

        string Id { get; }

        IRepetitionPattern Repetition { [return: MarshalAs(UnmanagedType.Interface)] get; }

        string ExecutionTimeLimit { get; }

        string StartBoundary { get; }

        string EndBoundary { get; }

        bool Enabled { get; set; }
    }

    [ComImport, Guid("2A9C35DA-D357-41F4-BBC1-207AC1B1F3CB"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IBootTrigger
    {
        string Delay { get; }
    }

    [ComImport, Guid("126C5CD8-B288-41D5-8DBF-E491446ADC5C"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDailyTrigger
    {
        /// <summary>
        /// Days between runs: 1 runs every day, 2 every other day.
        /// </summary>
        short DaysInterval { get; }

        string RandomDelay { get; }
    }

    [ComImport, Guid("D45B0167-9653-4EEF-B94F-0732CA7AF251"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IEventTrigger
    {
        /// <summary>
        /// Holds the event query XML that selects which events fire the trigger.
        /// </summary>
        string Subscription { get; }

        string Delay { get; }

        ITaskNamedValueCollection ValueQueries { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport, Guid("72DADE38-FAE4-4B3E-BAF4-5D009AF02B1C"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ILogonTrigger
    {
        bool Enabled { get; set; }

        string Delay { get; }

        string UserId { get; set; }
    }

    [ComImport, Guid("97C45EF1-6B02-4A1A-9C0E-1EBFBA1500AC"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IMonthlyTrigger
    {
        /// <summary>
        /// A bit mask in which bit 0 is day 1. For example, days 1 and 15 give 0x1 | 0x4000 =
        /// 0x4001.
        /// </summary>
        int DaysOfMonth { get; }

        MonthMask MonthsOfYear { get; }

        bool RunOnLastDayOfMonth { get; }

        string RandomDelay { get; }
    }

    [ComImport, Guid("77D025A3-90FA-43AA-B52E-CDA5499A946A"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IMonthlyDOWTrigger
    {
        DayMask DaysOfWeek { get; }

        WeekMask WeeksOfMonth { get; }

        MonthMask MonthsOfYear { get; }

        bool RunOnLastWeekOfMonth { get; }

        string RandomDelay { get; }
    }

    [ComImport, Guid("4C8FEC3A-C218-4E0C-B23D-629024DB91A2"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IRegistrationTrigger
    {
        string Delay { get; }
    }

    /// <summary>TASK_SESSION_STATE_CHANGE_TYPE.</summary>
    public enum TaskSessionStateChangeType
    {
        /// <summary>
        /// These are the native numbers; 5 and 6 have no member here.
        /// </summary>
        ConsoleConnect = 1,
        ConsoleDisconnect = 2,
        RemoteConnect = 3,
        RemoteDisconnect = 4,
        SessionLock = 7,
        SessionUnlock = 8,
    }

    [ComImport, Guid("754DA71B-4385-4475-9DD9-598294FA3641"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISessionStateChangeTrigger
    {
        string Delay { get; }

        string UserId { get; }

        TaskSessionStateChangeType StateChange { get; }
    }

    [ComImport, Guid("B45747E0-EBA7-4276-9F29-85C5BB300006"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ITimeTrigger
    {
        string RandomDelay { get; }
    }

    [ComImport, Guid("5038FC98-82FF-436D-8728-A512A57C9DC1"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IWeeklyTrigger
    {
        DayMask DaysOfWeek { get; }

        short WeeksInterval { get; }

        string RandomDelay { get; }
    }

    [ComImport, Guid("02820E19-7B98-4ED2-B2E8-FDCCCEFF619B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IActionCollection : IEnumerable
    {
        int Count { get; }

        [return: MarshalAs(UnmanagedType.Interface)]
        IAction Create(TaskActionType type);
    }

    [ComImport, Guid("BAE54997-48B1-4CBE-9965-D6BE263EBEA4"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IAction
    {
        string Id { get; }

        TaskActionType Type { get; }
    }

    [ComImport, Guid("4C3D624D-FD6B-49A3-B9B7-09CB3CD3F047"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IExecAction
    {
        /// <summary>
        /// Path and Arguments are settable so a new Exec action can be filled in.
        /// </summary>
        string Path { get; set; }

        string Arguments { get; set; }

        string WorkingDirectory { get; }
    }

    [ComImport, Guid("6D2FD252-75C5-4F66-90BA-2A7D8CC3039F"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IComHandlerAction
    {
        string ClassId { get; }

        string Data { get; }
    }

    [ComImport, Guid("10F62C64-7E16-4314-A0C2-0C3683F99D40"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IEmailAction
    {
        string Server { get; }

        string Subject { get; }

        string To { get; }

        string Cc { get; }

        string Bcc { get; }

        string ReplyTo { get; }

        string From { get; }

        /// <summary>
        /// Enumerates as ITaskNamedValuePair objects.
        /// </summary>
        ITaskNamedValueCollection HeaderFields { [return: MarshalAs(UnmanagedType.Interface)] get; }

        string Body { get; }
    }

    [ComImport, Guid("505E9E68-AF89-46B8-A30F-56162A83D537"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IShowMessageAction
    {
        string Title { get; }

        string MessageBody { get; }
    }

    [ComImport, Guid("B4EF826B-63C3-46E4-A504-EF69E4F7EA4D"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ITaskNamedValueCollection : IEnumerable
    {
        int Count { get; }
    }

    [ComImport, Guid("39038068-2B46-4AFD-8662-7BB6F868D221"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ITaskNamedValuePair
    {
        string Name { get; }

        string Value { get; }
    }
}
