/*
 * Takes a snapshot of the running Windows processes and queues a record for each process, for its
 * loaded modules and for its threads on the shared connection set. Run first builds a table from a
 * WMI query of process ID, name, parent ID and command line, and resolves parent names within that
 * table. It then walks Process.GetProcesses and hands each process, with its WMI row, to Write.
 * Write fills a WinProcessCache through small per-property getters that turn most read failures
 * into defaults, enqueues the module and thread records, and enqueues the process record last.
 * Module files go to the file collector once per FileId across all processes this instance
 * handles. Cancellation is rethrown up to Run, which marks the instance Canceled; other failures
 * are swallowed or logged, so one process cannot stop the scan.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Security.Permissions;
using System.Text;
using System.Threading.Tasks;
using Diag.Collect.Os.FileSystem;
using Diag.Collect.Win.Api.FileSystem;
using Diag.Database;
using Diag.Database.Models.Win;
using Diag.Lib;
using Diag.Collect.Lib;
using Diag.Script;
using static Diag.SdOs;

namespace Diag.Collect.Win.Api;

/// <summary>
/// Instance state persists between calls, so a second Run on the same instance does not pass on
/// again any file whose FileId was handed over in an earlier run.
/// </summary>
internal class ProcessAll
{
    /// <summary>
    /// Every getter rethrows an InvalidOperationException whose HResult equals this value and
    /// swallows other ones. That rethrow travels up to Write, which then drops the process without
    /// enqueuing its own record.
    /// </summary>
    private const int ProcessHasExited = -2146233079;
    private const bool IsDebugLoggingExceptions = false;
    /// <summary>
    /// Receives every enqueued process, module and thread record, and is also passed to the
    /// database error logging in Run.
    /// </summary>
    private readonly SystemConnections _systemConnections;
    /// <summary>
    /// File collector built on the same connections; WriteModule gives it each module file the
    /// first time that file's FileId is seen.
    /// </summary>
    private readonly Diag.Collect.Os.FileSystem.File _file;
    internal Status Status { get; set; }

    /// <summary>
    /// FileIds of module files already passed to _file; only the presence of a key matters, and the
    /// bool value is never read.
    /// </summary>
    private readonly ConcurrentDictionary<string, bool> _collectedFileGuids = new();

    public ProcessAll(SystemConnections systemConnections)
    {
        _file = new(systemConnections);

        _systemConnections = systemConnections;
    }

    /// <summary>
    /// Returns this so the caller can read Status. Per-process failures other than cancellation are
    /// written to the log file and to the database with the process ID and name, and the loop then
    /// moves on to the next process.
    /// </summary>
    [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public ProcessAll Run(IDbConfig dbConfig, Message message, PlatformId platformId)
        {
            var parallelOptions = new ParallelOptions();
            parallelOptions.CancellationToken = message.CancellationToken;
            var objectName = new ObjectName();
            try
            {
                // The WMI table is built before the process list is taken. A process started
                // between the two has no row, so it is written with parent ID -1 and with a
                // command line read directly from the process.
                var win32ProcessInfos = GetCommandLines(message);
                // Called with null instead of a process; the result goes to every Write call,
                // where true forces Bit to 32 for all processes.
                var wow64 = SdProcess.IsWow64Process(null);
                var processes = Process.GetProcesses();
                foreach (var process in processes)
                {
                    try
                    {
                        message.CheckCancellation();
                        // The table is keyed by long while Process.Id is an int. A missing row
                        // leaves win32ProcessInfo null, which Write accepts.
                        win32ProcessInfos.TryGetValue(process.Id, out var win32ProcessInfo);

                        // CSDEVICE-3942 Reading the command line for lsass.exe requires debug.
                        // It just throws exception because we are not approachable.
                        if (String.Compare(process.ProcessName, "lsass", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            continue;
                        }

                        Write(message, process, wow64, win32ProcessInfo, platformId);
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        var errorMessage =
                            $"From ProcessAll.Run, id: {process.Id}, ProcessName: {process.ProcessName}";
                        LogFile.Current.Write(ex, errorMessage);
                        ex.LogDatabase(_systemConnections, objectName, Database.Models.DalreLin.SdCmdLog.Enums.LogType.Error,
                            errorMessage);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Reached only by cancellation rethrown from the loop or from GetCommandLines.
                // Records enqueued before the cancellation are not withdrawn.
                message.IsCanceled = true;
                this.Status = Status.Canceled;
            }

            // A Status set before Run, or Canceled above, is left unchanged. Only Running (the
            // initial value) becomes Ok.
            if (this.Status != Status.Running) return this;

            this.Status = Status.Ok;
            return this;
        }

        /// <summary>
        /// Returns a table keyed by process ID. If the WMI query fails partway, the rows read so
        /// far are still returned, and an empty table is returned if it fails at once; Run then
        /// falls back to direct reads for the missing processes.
        /// </summary>
        ConcurrentDictionary<long, Win32ProcessInfo> GetCommandLines(Message message)
        {
            ConcurrentDictionary<long, Win32ProcessInfo> win32ProcessInfo = new();
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT ProcessId, Name, CommandLine, ParentProcessId FROM Win32_Process"))
                {
                    foreach (ManagementObject @object in searcher.Get())
                    {
                        message.CheckCancellation();
                        object processIdObj = @object["ProcessId"];
                        object commandLineObj = @object["CommandLine"];
                        // Rows without a ProcessId are dropped. A missing ParentProcessId becomes
                        // -1 and a missing CommandLine becomes an empty string.
                        if (processIdObj != null )
                        {
                            long processId = long.Parse(@object["ProcessId"].ToString());
                            string name = @object["Name"]?.ToString();
                            long parentProcessId = @object["ParentProcessId"] == null ? -1 : long.Parse(@object["ParentProcessId"].ToString());
                            string commandLine = commandLineObj == null ? string.Empty : commandLineObj.ToString();
                            Win32ProcessInfo info = new(name, parentProcessId, commandLine);
                            // TryAdd keeps the first row if the same ID appears twice.
                            win32ProcessInfo.TryAdd(processId, info);
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Rethrown before the general catch so that cancellation reaches Run instead of
                // being logged and sent as telemetry.
                throw;
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                ex.SendTelemetry(new ObjectName().FullName);
            }

            // Second pass: parent names are taken only from this same snapshot. For example, a row
            // with ParentProcessId 640 gets the Name stored under key 640; if there is no row 640,
            // ParentProcessName is not assigned here.
            foreach (var kvp in win32ProcessInfo)
            {
                if (win32ProcessInfo.TryGetValue(kvp.Value.ParentProcessId, out var parentInfo))
                {
                    kvp.Value.ParentProcessName = parentInfo.Name;
                }
            }
            return win32ProcessInfo;
        }

        /// <summary>
        /// Enqueues the module and thread records first and the process record last. Anything
        /// thrown except cancellation is swallowed here, so the process then gets no record of its
        /// own, while the module and thread records already enqueued are kept.
        /// </summary>
        void Write(Message message, Process process, bool isWow64, Win32ProcessInfo win32ProcessInfo, PlatformId platformId)
        {
            try
            {
                // Bit is 64 only when both the value passed in and the per-process check are
                // false. For example, isWow64 false with the process reported as WOW64 gives 32.
                var bit = 32;
                if (!isWow64 && !SdProcess.IsWow64Process(process))
                {
                    bit = 64;
                }

                var cmdLine = string.Empty;
                if (win32ProcessInfo != null && !win32ProcessInfo.CommandLine.IsNullOrEmpty())
                {
                    // A WMI command line that begins with \??\ is stored whole. Otherwise only the
                    // second output of SplitFileCmdLine is kept and the first is discarded; if the
                    // split returns false, cmdLine stays empty.
                    if (win32ProcessInfo.CommandLine.StartsWith("\\??\\"))
                    {
                        cmdLine = win32ProcessInfo.CommandLine;
                    }
                    else if (FilePath.SplitFileCmdLine(win32ProcessInfo.CommandLine, out _, out var commandLineArgs))
                    {
                        cmdLine = commandLineArgs;
                    }
                }
                else
                {
                    // Used only when WMI gave no command line. A failure here is logged and leaves
                    // cmdLine empty. The path in the message is read through GetProcessFile,
                    // which gives an empty path instead of throwing.
                    try
                    {
                        cmdLine = ProcessCmdLine.GetCommandLine(process);
                    }
                    catch (Exception ex)
                    {
                        LogFile.Current.Write(ex, $"CommandLine exception for process: {GetProcessFile(process)}");
                    }
                }

                // Each getter turns most read failures into a default: 0, an empty string, false
                // or MinValue, and null for UserName. A process with restricted access therefore
                // still yields a record with partial data. Only the rethrown exited-process case
                // or cancellation abandons the process.
                var winProcess = new WinProcessCache
                {
                    ProcessId = GetProcessInt(ProcessInt.Id, process),
                    ParentProcessId = win32ProcessInfo?.ParentProcessId ?? -1,
                    ParentProcessName = win32ProcessInfo?.ParentProcessName,
                    HandleCount = GetProcessInt(ProcessInt.HandleCount, process),
                    ProcessName = GetProcessStr(ProcessStr.Name, process),
                    MainWindowTitle = GetProcessStr(ProcessStr.MainWindowTitle, process),
                    File = GetProcessFile(process),
                    NonpagedSystemMemorySize64 = GetProcessLong(ProcessLong.NonpagedSystemMemorySize, process),
                    PagedMemorySize64 = GetProcessLong(ProcessLong.PagedMemorySize, process),
                    PagedSystemMemorySize64 = GetProcessLong(ProcessLong.PagedSystemMemorySize, process),
                    PeakPagedMemorySize64 = GetProcessLong(ProcessLong.PeakPagedMemorySize, process),
                    PeakVirtualMemorySize64 = GetProcessLong(ProcessLong.PeakVirtualMemorySize, process),
                    PeakWorkingSet64 = GetProcessLong(ProcessLong.PeakWorkingSet, process),
                    PrivateMemorySize64 = GetProcessLong(ProcessLong.PrivateMemorySize, process),
                    VirtualMemorySize64 = GetProcessLong(ProcessLong.VirtualMemorySize, process),
                    WorkingSet64 = GetProcessLong(ProcessLong.WorkingSet, process),
                    IsUIResponding = GetProcessBool(ProcessBool.UIResponding, process),
                    SessionId = GetProcessInt(ProcessInt.SessionId, process),
                    StartTime = GetProcessDateTime(ProcessDateTime.StartTime, process),
                    TotalProcessorTimeSecs = GetProcessLong(ProcessLong.TotalProcessorTimeSecs, process),
                    PrivilegedProcessorTimeSecs = GetProcessLong(ProcessLong.PrivilegedProcessorTimeSecs, process),
                    UserProcessorTimeSecs = GetProcessLong(ProcessLong.UserProcessorTimeSecs, process),
                    UserName = this.GetUserName(process),
                    Bit = bit,
                    CommandLineArgs = cmdLine,
                };

                // FileId is derived only from a non-empty main-module path; otherwise it keeps its
                // default.
                if (!winProcess.File.IsNullOrEmpty())
                {
                    winProcess.FileId = winProcess.File.Sha256OsId(platformId);
                }

                // Must run after the initializer, since it only adds fields to winProcess. Its
                // exited-process rethrow lands in the InvalidOperationException catch below, so no
                // process record is enqueued.
                ProcessAccessIsDeniedErrors(process, winProcess);

                // Module records are linked by winProcess.ProcessId, the stored value, and not by
                // a fresh read of process.Id.
                WriteModule(message, process, winProcess.ProcessId, platformId);

                WriteThreads(message, process, winProcess);

                // Enqueued only after the module and thread records, so a process record is queued
                // only if every step above got through.
                _systemConnections.Enqueue(winProcess);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (InvalidOperationException)
            {
                // do nothing
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Reads the fields that often fail for protected processes. Each getter is called with
        /// isThrowException true, so the first failure stops the rest: fields assigned before it
        /// keep their values and later ones keep their defaults. For example, if reading
        /// MinWorkingSet throws, ModuleCount, ThreadCount and MaxWorkingSet are set, but the
        /// affinity and priority fields are not.
        /// </summary>
        void ProcessAccessIsDeniedErrors(Process process, WinProcessCache winProcess)
        {
            try
            {
                // Process ID 0 gets none of these fields.
                if (process.Id == 0) return;

                winProcess.ModuleCount = GetProcessInt(ProcessInt.ModuleCount, process, true);
                winProcess.ThreadCount = GetProcessInt(ProcessInt.ThreadCount, process, true);
                // Where IntPtr is 64 bits wide, IntPtr.ToInt32 throws OverflowException for a size
                // above int.MaxValue; with isThrowException true, that also ends this method
                // early.
                winProcess.MaxWorkingSet = GetProcessInt(ProcessInt.MaxWorkingSet, process, true);
                winProcess.MinWorkingSet = GetProcessInt(ProcessInt.MinWorkingSet, process, true);
                winProcess.ProcessorAffinityI = GetProcessInt(ProcessInt.ProcessorAffinity, process, true);
                winProcess.ProcessorAffinity = GetProcessorAffinityStr(process, true);
                // The priority class is read twice, once for its number and once for its name, and
                // each read can fail on its own.
                winProcess.PriorityClassI = (int)GetPriorityClass(process, true);
                winProcess.PriorityClass = GetPriorityClass(process, true).ToString();
            }
            catch (InvalidOperationException ex)
            {
                // Rethrown to Write, which then drops this process's record.
                if (ex.HResult == ProcessHasExited)
                {
                    throw;
                }
                // do nothing
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Enqueues one WinProcessModuleCache for each loaded module. Any failure other than
        /// cancellation ends the loop silently, and the records enqueued before it remain.
        /// </summary>
        void WriteModule(Message message, Process process, long processId, PlatformId platformId)
        {
            try
            {
                // Modules are not read for process ID 0.
                if (process.Id == 0) return;
                var processModule = process.MainModule;
                var processModules = process.Modules;

                foreach (ProcessModule module in processModules)
                {
                    message.CheckCancellation();
                    // The path is cleaned before hashing, so the FileId and the dedup check in
                    // _collectedFileGuids both work on the cleaned path.
                    var file = Collect.Lib.SdPath.CleanPath(GetProcessModuleStr(ProcessModuleStr.FileName, module));
                    var winModule = new WinProcessModuleCache
                    {
                        ProcessId = processId,
                        Name = GetProcessModuleStr(ProcessModuleStr.ModuleName, module),
                        File = file,
                        FileId = file.Sha256OsId(platformId),
                    };

                    if (_collectedFileGuids.ContainsKey(winModule.FileId))
                    {
                        // CSD-2332: Windows processes often have multiple exes and many dlls in common
                        // and there is no need to collect the same file multiple times.
                        _systemConnections.Enqueue(winModule);
                        continue;
                    }

                    // The FileId is marked before collection, so a collection that throws is not
                    // retried for later processes. That throw also ends this process's module loop
                    // before the current module record is enqueued.
                    _collectedFileGuids.TryAdd(winModule.FileId, true);
                    _file.CollectWithDir(file, false, platformId);
                    _systemConnections.Enqueue(winModule);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the chosen integer property, or 0. An InvalidOperationException with a different
        /// HResult always gives 0, even with isThrowException true, because its own catch matches
        /// first. Other exceptions give 0 only when isThrowException is false.
        /// </summary>
        int GetProcessInt(ProcessInt processInt, Process process, bool isThrowException = false)
        {
            try
            {
                switch (processInt)
                {
                    case ProcessInt.HandleCount:
                        return process.HandleCount;
                    case ProcessInt.Id:
                        return process.Id;
                    case ProcessInt.MaxWorkingSet:
                        return process.MaxWorkingSet.ToInt32();
                    case ProcessInt.MinWorkingSet:
                        return process.MinWorkingSet.ToInt32();
                    case ProcessInt.ProcessorAffinity:
                        // Affinity masks for processors beyond bit 31 cannot fit, so only the
                        // low 32 bits of the mask are kept.
                        return unchecked((int)process.ProcessorAffinity.ToInt64());
                    case ProcessInt.SessionId:
                        return process.SessionId;
                    // Modules and Threads are enumerated only to count them here. This case and
                    // ThreadCount are requested only from ProcessAccessIsDeniedErrors, with
                    // isThrowException true.
                    case ProcessInt.ModuleCount:
                        return process.Modules.Count;
                    case ProcessInt.ThreadCount:
                        return process.Threads.Count;
                }
            }
            catch (InvalidOperationException ex)
            {
                if (ex.HResult == ProcessHasExited)
                {
                    throw;
                }

                // do nothing
            }
            catch (Exception)
            {
                if (isThrowException) throw;
            }
            return 0;
        }

        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        string GetProcessStr(ProcessStr processStr, Process process)
        {
            try
            {
                switch (processStr)
                {
                    case ProcessStr.Name:
                        return process.ProcessName;
                    case ProcessStr.MainWindowTitle:
                        return process.MainWindowTitle;
                }
            }
            catch (InvalidOperationException ex)
            {
                if (ex.HResult == ProcessHasExited)
                {
                    throw;
                }
                // do nothing
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Normal is also the value returned on a swallowed failure, so a stored Normal does not
        /// prove that the class was read.
        /// </summary>
        ProcessPriorityClass GetPriorityClass(Process process, bool isThrowException)
        {
            try
            {
                return process.PriorityClass;
            }
            catch (InvalidOperationException ex)
            {
                if (ex.HResult == ProcessHasExited)
                {
                    throw;
                }
                // do nothing
            }
            catch (Exception)
            {
                if (isThrowException) throw;
            }
            return ProcessPriorityClass.Normal;
        }

        /// <summary>
        /// Memory sizes are read as 64-bit values and CPU times as whole seconds. Failures other
        /// than the exited-process case give 0.
        /// </summary>
        long GetProcessLong(ProcessLong processLong, Process process)
        {
            try
            {
                switch (processLong)
                {
                    case ProcessLong.NonpagedSystemMemorySize:
                        return process.NonpagedSystemMemorySize64;
                    case ProcessLong.PagedMemorySize:
                        return process.PagedMemorySize64;
                    case ProcessLong.PagedSystemMemorySize:
                        return process.PagedSystemMemorySize64;
                    case ProcessLong.PeakPagedMemorySize:
                        return process.PeakPagedMemorySize64;
                    case ProcessLong.PeakVirtualMemorySize:
                        return process.PeakVirtualMemorySize64;
                    case ProcessLong.PeakWorkingSet:
                        return process.PeakWorkingSet64;
                    case ProcessLong.PrivateMemorySize:
                        return process.PrivateMemorySize64;
                    case ProcessLong.VirtualMemorySize:
                        return process.VirtualMemorySize64;
                    case ProcessLong.WorkingSet:
                        return process.WorkingSet64;
                    case ProcessLong.TotalProcessorTimeSecs: 
                        // Process ID 0 reports zero CPU time without the time being read.
                        if (process.Id == 0) return 0;
                        // System.Convert.ToInt64 rounds to the nearest whole second, with ties going to
                        // even. For example, 2.5 s is stored as 2 and 3.5 s as 4.
                        return System.Convert.ToInt64(process.TotalProcessorTime.TotalSeconds);
                    case ProcessLong.UserProcessorTimeSecs:
                        if (process.Id == 0) return 0;
                        return System.Convert.ToInt64(process.UserProcessorTime.TotalSeconds);
                    case ProcessLong.PrivilegedProcessorTimeSecs:
                        if (process.Id == 0) return 0;
                        return System.Convert.ToInt64(process.PrivilegedProcessorTime.TotalSeconds);
                }
            }
            catch (InvalidOperationException ex)
            {
                if (ex.HResult == ProcessHasExited)
                {
                    throw;
                }
                // do nothing
            }
            catch (Exception)
            {
            }
            return 0;
        }

        /// <summary>
        /// False is both the value for a process that is not responding and the default on a
        /// swallowed failure.
        /// </summary>
        bool GetProcessBool(ProcessBool processBool, Process process)
        {
            try
            {
                switch (processBool)
                {
                    case ProcessBool.UIResponding:
                        return process.Responding;
                }
            }
            catch (InvalidOperationException ex)
            {
                if (ex.HResult == ProcessHasExited)
                {
                    throw;
                }
                // do nothing
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Turns the affinity mask into a comma-separated list of 1-based processor numbers. For
        /// example, a mask of 11 (binary 1011) gives "1, 2, 4".
        /// </summary>
        string GetProcessorAffinityStr(Process process, bool isThrowException = false)
        {
            var sb = new StringBuilder();
            try
            {
                // If this read fails without throwing, affinity is 0 and the result is an empty
                // string.
                var affinity = GetProcessInt(ProcessInt.ProcessorAffinity, process, isThrowException);
                var i = 1;
                // bit stops at 2^27, the first power of two not below int.MaxValue / 16, so only
                // mask bits 0 to 26 are listed, as processors 1 to 27.
                for (var bit = 1; bit < int.MaxValue / 16; bit *= 2)
                {
                    if ((affinity & bit) != 0)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(", ");
                        }
                        sb.Append(i.ToString());
                    }
                    ++i;
                }
            }
            catch (InvalidOperationException ex)
            {
                if (ex.HResult == ProcessHasExited)
                {
                    throw;
                }
                // do nothing
            }
            catch (Exception)
            {
                if (isThrowException) throw;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Process.StartTime is in local time, so the stored offset is the local offset. MinValue
        /// stands for unknown, including for process ID 0.
        /// </summary>
        DateTimeOffset GetProcessDateTime(ProcessDateTime processDateTime, Process process)
        {
            try
            {
                if (process.Id == 0) return DateTimeOffset.MinValue;
                switch (processDateTime)
                {
                    case ProcessDateTime.StartTime:
                        return new DateTimeOffset(process.StartTime);
                }
            }
            catch (InvalidOperationException ex)
            {
                if (ex.HResult == ProcessHasExited)
                {
                    throw;
                }
                // do nothing
            }
            catch (ArgumentOutOfRangeException)
            {
                // happens on WinServer 2016
            }
            catch (Exception)
            {
            }
            return DateTimeOffset.MinValue;
        }

        /// <summary>
        /// Looks the user up from the process handle first, and if that throws, by process ID. Null
        /// means both lookups failed. Only the exited-process InvalidOperationException from the
        /// first attempt escapes.
        /// </summary>
        string GetUserName(Process process)
        {
            try
            {
               return SdProcess.GetProcessUserName(process.Handle);
            }
            catch (InvalidOperationException ex)
            {
                if (ex.HResult == ProcessHasExited)
                {
                    throw;
                }

                try
                {
                    return SdProcess.GetProcessUserName(process.Id);
                }
                catch (Exception)
                {
                    return null;
                }
            }
            catch (Exception)
            {
                try
                {
                    return SdProcess.GetProcessUserName(process.Id);
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Unlike the other getters, any exception here, the exited-process one included, gives an
        /// empty string, so this method never throws.
        /// </summary>
        string GetProcessFile(Process process)
        {
            try
            {
                var info = process.MainModule;
                return GetProcessModuleStr(ProcessModuleStr.FileName, info);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the module's full path or its name, or an empty string on any failure other than
        /// the exited-process case.
        /// </summary>
        string GetProcessModuleStr(ProcessModuleStr processModuleStr, ProcessModule processModule)
        {
            try
            {
                switch (processModuleStr)
                {
                    case ProcessModuleStr.FileName:
                        return processModule.FileName;
                    case ProcessModuleStr.ModuleName:
                        return processModule.ModuleName;
                }
            }
            catch (InvalidOperationException ex)
            {
                if (ex.HResult == ProcessHasExited)
                {
                    throw;
                }

                // do nothing
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Skipped when the stored ProcessId is 0, which also covers a failed ID read. Threads are
        /// filled and enqueued one at a time; any failure other than cancellation ends the loop and
        /// keeps the records already enqueued.
        /// </summary>
        void WriteThreads(Message message, Process process, WinProcessCache winProcess)
        {
            if (winProcess.ProcessId == 0) return;
            try
            {
                var processThreads = process.Threads;

                foreach (ProcessThread thread in processThreads)
                {
                    message.CheckCancellation();
                    WinProcessThreadCache winProcessThread = new WinProcessThreadCache
                    {
                        ProcessId = winProcess.ProcessId,
                        ProcessName = winProcess.ProcessName,
                        Bit = winProcess.Bit,
                        ThreadId = GetProcessThreadInt(ProcessThreadItem.Id, thread),
                    };
                    ProcessThreadAccessError(thread, winProcessThread, winProcess.ProcessId, winProcess.ProcessName);
                    _systemConnections.Enqueue(winProcessThread);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (InvalidOperationException ex)
            {
                _ = $"From ProcessAll.WriteThreads NOT WRITING WinProcessThread TO DB id: {process.Id}, " +
                        $"ProcessName: {process.ProcessName}, Exception: {ex.Message}";
            }
            catch (Exception ex)
            {
                _ = $"From ProcessAll.WriteThreads NOT WRITING WinProcessThread TO DB id: {process.Id}, " +
                        $"ProcessName: {process.ProcessName}, Exception: {ex.Message}";
            }
        }

        /// <summary>
        /// Fills a thread record the way ProcessAccessIsDeniedErrors fills a process record.
        /// Failures are swallowed here, except the exited-process one, which ends thread
        /// enumeration in WriteThreads.
        /// </summary>
        void ProcessThreadAccessError(ProcessThread processThread, WinProcessThreadCache winProcessThread,
            long processId, string processName)
        {
            try
            {
                // ProcessThread.WaitReason throws unless the thread is waiting, so it is read only
                // in that state. If the state read fails, GetProcessThreadInt gives 0, which is
                // not Wait, and the wait reason is skipped.
                if (GetProcessThreadInt(ProcessThreadItem.ThreadState, processThread)
                    == (int)ThreadState.Wait)
                {
                    winProcessThread.WaitReason = GetProcessThreadStr(ProcessThreadItem.WaitReason, processThread,
                        true);
                }

                // The later reads use isThrowException true, so the first failure leaves the
                // remaining fields at their defaults. StartTime throws only in the exited-process
                // case.
                winProcessThread.PriorityLevel = GetProcessThreadStr(ProcessThreadItem.PriorityLevel,
                    processThread, true);
                winProcessThread.StartTime = GetProcessThreadDateTime(ProcessThreadItem.StartTime,
                    processThread);
                winProcessThread.TotalProcessorTimeSecs = GetProcessThreadLong(
                    ProcessThreadItem.TotalProcessorTimeSecs, processThread, true);
                winProcessThread.PrivilegedProcessorTimeSecs =
                    GetProcessThreadLong(ProcessThreadItem.PrivilegedProcessorTimeSecs, processThread, true);
                winProcessThread.UserProcessorTimeSecs =
                    GetProcessThreadLong(ProcessThreadItem.UserProcessorTimeSecs, processThread, true);
                winProcessThread.ThreadState =
                    GetProcessThreadStr(ProcessThreadItem.ThreadState, processThread, true);
            }
            catch (InvalidOperationException ex)
            {
                if (ex.HResult == ProcessHasExited)
                {
                    throw;
                }

                // do nothing
            }
            catch (Exception)
            {
                // do nothing
            }
        }
        /// <summary>
        /// A failed read gives 0, so a stored thread ID of 0 can mean that the ID was not read.
        /// </summary>
        int GetProcessThreadInt(ProcessThreadItem processThreadItem, ProcessThread processThread)
        {
            try
            {
                switch (processThreadItem)
                {
                    case ProcessThreadItem.Id:
                        return processThread.Id;
                    case ProcessThreadItem.ThreadPriorityLevel:
                        return (int)processThread.PriorityLevel;
                    case ProcessThreadItem.ThreadState:
                        return (int)processThread.ThreadState;
                }
            }
            catch (InvalidOperationException ex)
            {
                if (ex.HResult == ProcessHasExited)
                {
                    throw;
                }

                // do nothing
            }
            catch (Exception)
            {
                // do nothing
            }
            return 0;
        }

        /// <summary>
        /// Thread CPU times are rounded to whole seconds in the same way as the process totals; a
        /// swallowed failure gives 0.
        /// </summary>
        long GetProcessThreadLong(ProcessThreadItem processThreadItem, ProcessThread processThread,
            bool isThrowException = false)
        {
            try
            {
                switch (processThreadItem)
                {
                    case ProcessThreadItem.TotalProcessorTimeSecs:
                        return System.Convert.ToInt64(processThread.TotalProcessorTime.TotalSeconds);
                    case ProcessThreadItem.UserProcessorTimeSecs:
                        return System.Convert.ToInt64(processThread.UserProcessorTime.TotalSeconds);
                    case ProcessThreadItem.PrivilegedProcessorTimeSecs:
                        return System.Convert.ToInt64(processThread.PrivilegedProcessorTime.TotalSeconds);
                }
            }
            catch (InvalidOperationException ex)
            {
                if (ex.HResult == ProcessHasExited)
                {
                    throw;
                }

                // do nothing
            }
            catch (Exception)
            {
                if (isThrowException) throw;
            }
            return 0;
        }

        /// <summary>
        /// Enum values are stored as their names; for example, a waiting thread's ThreadState is
        /// stored as "Wait".
        /// </summary>
        string GetProcessThreadStr(ProcessThreadItem processThreadItem, ProcessThread processThread,
            bool isThrowException = false)
        {
            try
            {
                switch (processThreadItem)
                {
                    case ProcessThreadItem.PriorityLevel:
                        var priorityLevel = processThread.PriorityLevel;
                        return priorityLevel.ToString();
                    case ProcessThreadItem.ThreadState:
                        return processThread.ThreadState.ToString();
                    case ProcessThreadItem.WaitReason:
                        return processThread.WaitReason.ToString();
                }
            }
            catch (InvalidOperationException ex)
            {
                if (ex.HResult == ProcessHasExited)
                {
                    throw;
                }

                // do nothing
            }
            catch (Exception)
            {
                if (isThrowException) throw;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns a DateTime and not a DateTimeOffset as the process start time does; MinValue
        /// means unknown.
        /// </summary>
        DateTime GetProcessThreadDateTime(ProcessThreadItem processThreadItem, ProcessThread processThread)
        {
            try
            {
                switch (processThreadItem)
                {
                    case ProcessThreadItem.StartTime:
                        return processThread.StartTime;
                }
            }
            catch (InvalidOperationException ex)
            {
                if (ex.HResult == ProcessHasExited)
                {
                    throw;
                }

                // do nothing
            }
            catch (Exception)
            {
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// Selects which Process property GetProcessInt reads; each value is named after the
        /// property it selects.
        /// </summary>
        enum ProcessInt
        {
            Id,
            HandleCount,
            MaxWorkingSet,
            MinWorkingSet,
            ProcessorAffinity,
            SessionId,
            ThreadCount,
            ModuleCount
        }

        enum ProcessStr
        {
            Name,
            MainWindowTitle
        }

        enum ProcessLong
        {
            NonpagedSystemMemorySize,
            PagedMemorySize,
            PagedSystemMemorySize,
            PeakPagedMemorySize,
            PeakVirtualMemorySize,
            PeakWorkingSet,
            PrivateMemorySize,
            VirtualMemorySize,
            WorkingSet,
            TotalProcessorTimeSecs,
            PrivilegedProcessorTimeSecs,
            UserProcessorTimeSecs
        }

        enum ProcessBool
        {
            UIResponding
        }

        enum ProcessDateTime
        {
            StartTime
        }

        enum ProcessModuleStr
        {
            FileName,
            ModuleName
        }

        /// <summary>
        /// Shared by the thread getters, each of which handles only some values.
        /// ThreadPriorityLevel is read as a number by GetProcessThreadInt and PriorityLevel as a
        /// name by GetProcessThreadStr; a value passed to a getter that does not handle it gives
        /// that getter's default.
        /// </summary>
        enum ProcessThreadItem
        {
            Id,
            ThreadPriorityLevel,
            ThreadState,
            WaitReason,
            StartTime,
            PriorityLevel,
            TotalProcessorTimeSecs,
            PrivilegedProcessorTimeSecs,
            UserProcessorTimeSecs
    }
}
