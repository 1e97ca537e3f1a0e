/*
 * Defines the exit codes, run statuses, start modes and type codes of a Windows service;
 * ServiceTypeFlag is the one bit-set form, for combining types.
 */
using System;

namespace Diag.Database.Models.Win
{
    public enum ServiceExitCode : Int32
    {
        Ok = 0,
        NeverStarted = 1077,
        Ok31 = 31,
    }

    public enum ServiceStatus
    {
        Unknown = 0,
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7,
    }

    public enum ServiceStartMode
    {
        BootStart = 0,
        SystemStart = 1,
        AutoStart = 2,
        DemandStart = 3,
        Disabled = 4,
        /// <summary>
        /// Invalid sits at -1, outside the run of modes from 0 to 4, so default(ServiceStartMode)
        /// is BootStart and not Invalid.
        /// </summary>
        Invalid = -1,
    }

    public enum ServiceTypeBasic
    {
        /// <summary>
        /// These are sequential codes, not bits: KernelDriver is 2 here but 0x01 in ServiceType.
        /// </summary>
        Unknown = 0,
        Service = 1,
        KernelDriver = 2,
        FileSystemDriver = 3,
    }

    /// <summary>
    /// Because of Flags, Win32OwnProcess | InteractiveProcess is 0x110 and prints as both names.
    /// </summary>
    [Flags]
    public enum ServiceTypeFlag
    {
        Unknown = 0,
        KernelDriver = 0x01,
        FileSystemDriver = 0x02,
        Adapter = 0x04,
        RecognizerDriver = 0x08,
        Win32OwnProcess = 0x10,
        Win32ShareProcess = 0x20,
        UserService = 0x40,
        UserServiceInstance = 0x80,
        InteractiveProcess = 0x100,
    }
}
