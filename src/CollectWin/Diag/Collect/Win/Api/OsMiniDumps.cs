/*
 * Writes dump files for running processes whose executable lies under a configured directory, or
 * whose file name is in a list of special names. OnExecute expands Path and uses the first
 * resulting directory, lower-cased, as a path prefix. It then walks every process and asks Windows
 * for its image path through a handle opened only for limited queries. It tests that path with
 * ShouldDump and passes each match to OsMiniDump.Create, together with the flags from
 * GetMinidumpFlags and the IsMiniDmp switch. Subclasses can override those two members to change
 * the kind of dump. A failure on one process is logged as a warning and the walk goes on, while
 * cancellation ends the whole run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.ServiceProcess;
using System.Runtime.InteropServices;
using System.IO;
using System.Management;
using Diag.Collect.Scripts;
using Diag.Database.Models.Win;
using Diag.Script;
using Diag.Lib;
using Diag.Collect.Win.Api.Registry;
using Microsoft.Win32;
using System.Text;

using Diag.Database;

namespace Diag.Collect.Win.Api
{ 
    // https://support.microsoft.com/en-us/help/931673/how-to-obtain-a-user-mode-process-dump-file-by-using-the-task-manager
    // https://docs.microsoft.com/en-us/windows/desktop/api/psapi/ne-psapi-minidumptype
    // https://docs.microsoft.com/en-us/windows/desktop/api/minidumpapiset/ne-minidumpapiset-_minidump_type
    public class OsMiniDumps : DbWriteCmd
    {
        /// <summary>
        /// Bit values of the Windows MINIDUMP_TYPE options. The [Flags] attribute lets them be
        /// OR-ed together, and GetMinidumpFlags supplies the combination that is passed to every
        /// dump in a run.
        /// </summary>
        [Flags]
        public enum MinidumpType
        {
            MiniDumpNormal                         = 0,
            MiniDumpWithDataSegs                   = 1,
            MiniDumpWithFullMemory                 = 2,
            MiniDumpWithHandleData                 = 4,
            MiniDumpFilterMemory                   = 8,
            MiniDumpScanMemory                     = 16,
            MiniDumpWithUnloadedModules            = 32,
            MiniDumpWithIndirectlyReferencedMemory = 64,
            MiniDumpFilterModulePaths              = 128,
            MinidumpWithProcessThreadData          = 256,
            MiniDumpWithPrivateReadWriteMemory     = 512,
            MiniDumpWithoutOptionalData            = 1024,
            MiniDumpWithFullMemoryInfo             = 2048,
            MinidumpWithThreadInfo                 = 4096,
            MiniDumpWithCodeSegs                   = 8192,
            MiniDumpWithoutAuxiliaryState          = 16384,
            MiniDumpWithFullAuxiliaryState         = 32768,
            MiniDumpWithPrivateWriteCopyMemory     = 65536,
            MiniDumpIgnoreInaccessibleMemory       = 131072,
            MiniDumpWithTokenInformation           = 262144,
            MiniDumpWithModuleHeaders              = 524288,
            MiniDumpFilterTriage                   = 1048576,
            MiniDumpWithAvxXStateContext           = 2097152,
            MiniDumpWithIptTrace                   = 4194304,
            MiniDumpScanInaccessiblePartialPages   = 8388608,
            MiniDumpFilterWriteCombinedMemory      = 8388609,
            MiniDumpValidTypeFlags                 = 33554431,
        }

        public override string NameSpace => new ObjectName().Namespace;
        protected override string InitialTitle => "Collecting OS Mini Dumps";
        public override Unique Unique => Unique.Enabled;

        /// <summary>
        /// Returns IntPtr.Zero when the process cannot be opened, and the caller checks for exactly
        /// that value.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr OpenProcess(uint processAccess, bool bInheritHandle, int processId);

        /// <summary>
        /// Access right used when a process is opened only to read its image path, not to dump it.
        /// </summary>
        private const UInt32 PROCESS_QUERY_LIMITED_INFORMATION = 0x1000;

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// On input lpdwSize gives the buffer capacity in characters, and on success the call
        /// replaces it with the length it wrote.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool QueryFullProcessImageName(
            [In] IntPtr hProcess,
            [In] uint dwFlags,
            [Out] StringBuilder lpExeName,
            ref uint lpdwSize);

        /// <summary>
        /// Unexpanded directory spec. FromSdMap expands it, and only the first directory it yields
        /// becomes the match prefix.
        /// </summary>
        public string Path { get; set; }
        public List<string> Groups { get; set; } = new List<string>();
        /// <summary>
        /// Bare executable file names that are dumped wherever they live on disk. They are compared
        /// with the process's file name without regard to case.
        /// </summary>
        public List<string> SpecialFiles { get; set; } = new List<string>();
        public List<ViewArchiveFiles> Views { get; set; } = new List<ViewArchiveFiles>();

        /// <summary>
        /// Passed unchanged to OsMiniDump.Create for every dump in a run.
        /// </summary>
        protected virtual bool IsMiniDmp => true;

        protected virtual MinidumpType GetMinidumpFlags() => MinidumpType.MiniDumpNormal;

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                if (Path.IsNullOrEmpty()) { return new CmdResult(Status.Error, "Path is null");}

                var miniDump  = new OsMiniDump(userData, this);

                var from      = new FromSdMap();
                var dirs      = from.From(Path).ToList();

                // An empty expansion is logged, but it stops the run only when SpecialFiles is
                // also empty. Otherwise matching falls back to file names alone.
                if (dirs.Count == 0) { LogDatabase.Write(this, SdCmdId, Diag.Database.Models.DalreLin.SdCmdLog.Enums.LogType.Error, $"Unable to expand a valid directory. Dirs.Count = {dirs.Count}");}
                if (dirs.Count == 0 && SpecialFiles.Count == 0) { return CmdResult.Error("Unable to expand a valid directory and no special files.");}

                // Example: an expansion to "C:\Apps\Tool" gives the prefix "c:\apps\tool\". The
                // added backslash stops "c:\apps\toolbox\x.exe" from matching.
                var path      = dirs.Count > 0 ? dirs[0].ToLower() + @"\" : string.Empty;
                if (path.IsNullOrEmpty() && SpecialFiles.Count == 0) { return CmdResult.Error("No path after expansion and no special files.");}
                
                MinidumpType flags          = GetMinidumpFlags();
                LogDatabase.Write(this, SdCmdId, Diag.Database.Models.DalreLin.SdCmdLog.Enums.LogType.Error, $"Using flags: {flags}");
                
                // A snapshot taken once; processes that exit before their turn fail to open and
                // are skipped.
                var processes              = Process.GetProcesses();
                string currentProcessName  = string.Empty;
                string currentFile         = string.Empty;
                bool isDumpInProcess       = false;
                int currentProcessId       = -1;

                foreach (Process process in processes)
                {
                    message.CheckCancellation();
                    try
                    {
                        // Resetting the state for each process keeps the catch messages about the
                        // current process only. The placeholder name appears when a failure comes
                        // before the real name is read.
                        currentProcessName = "Attempting to access process";
                        currentFile = string.Empty;
                        isDumpInProcess = false;
                        currentProcessId = -1;

                        if (process == null) { continue; }

                        currentProcessId = process.Id;

                        // Empty when the process cannot be opened (for example, insufficient
                        // rights or the process has already exited) or when the query fails. Such
                        // processes are skipped without logging.
                        currentFile = GetProcessExecutablePathIfRunning(process.Id);

                        if (string.IsNullOrEmpty(currentFile))
                        {
                            continue;
                        }

                        // The name is read only after the path lookup has succeeded, so processes
                        // that cannot be queried never reach this property.
                        currentProcessName = process.ProcessName;

                        isDumpInProcess = ShouldDump(path, currentFile);

                        if (isDumpInProcess == false) { continue;}

                        // A separate catch records a failed dump as a warning about this process
                        // and lets the loop go on to the next one.
                        try
                        {
                            var fs = $"OsMiniDumps.OnExecute {nameof(isDumpInProcess)}: {isDumpInProcess}, {nameof(IsMiniDmp)}: {IsMiniDmp}, ProcessId: {currentProcessId}, ProcessName: {currentProcessName}, file: {currentFile}";

                            LogFile.Current.Write("Dump Starting: " + fs);
                            miniDump.Create(process, flags, IsMiniDmp);
                            LogFile.Current.Write("Dump Completed: " + fs);
                        }
                        catch (Exception ex2)
                        {
                            var fs2 = $"OsMiniDumps.OnExecute trying to run dump for ProcessId: {currentProcessId}, ProcessName: {currentProcessName}, file: {currentFile}";
                            ex2.LogDatabase(this, NameSpace, Diag.Database.Models.DalreLin.SdCmdLog.Enums.LogType.Warning, fs2, true);
                        }
                    }
                    catch (OperationCanceledException) { throw; }
                    catch (Exception ex)
                    {
                        // Cancellation is rethrown before this handler, so it reaches the outer
                        // catch and yields Canceled. Any other failure during the lookup is logged
                        // as a warning and the loop continues.
                        var fs = $"OsMiniDumps.OnExecute {nameof(isDumpInProcess)}: {isDumpInProcess}, {nameof(IsMiniDmp)}: {IsMiniDmp}, ProcessId: {currentProcessId}, ProcessName: {currentProcessName}, file: {currentFile}";
                        ex.LogDatabase(this, NameSpace, Diag.Database.Models.DalreLin.SdCmdLog.Enums.LogType.Warning, fs, true);                        
                    }
                }

                // Returns Ok even when some processes failed; those failures show only as logged
                // warnings.
                return new CmdResult(Status.Ok, null);
            }
            catch (OperationCanceledException) { return CmdResult.Canceled(); }
            catch (Exception ex) { ex.LogDatabase(this, NameSpace, Diag.Database.Models.DalreLin.SdCmdLog.Enums.LogType.Exception); return CmdResult.ErrorExceptionReported(ex.Message); }
        }

        /// <summary>
        /// True when the file lies under the prefix or its file name appears in SpecialFiles. The
        /// prefix test lower-cases only the file, so it relies on the prefix already being
        /// lower-case, and an empty prefix turns the test off. Example: SpecialFiles ["svc.exe"]
        /// matches "D:\Other\SVC.EXE" even outside the prefix.
        /// </summary>
        private bool ShouldDump(string pathStartsWith, string file)
        {
            bool result = false;

            if(!file.IsNullOrEmpty() && !pathStartsWith.IsNullOrEmpty() && file?.ToLower().StartsWith(pathStartsWith) == true) { result = true; }

            // Support for dumping processes outside of the specified path with special file names.
            bool resultSpecial = false;
            if (SpecialFiles.Any())
            {
                var fileName = System.IO.Path.GetFileName(file);
                if (SpecialFiles.Any(f => f.Equals(fileName, System.StringComparison.OrdinalIgnoreCase)))
                    resultSpecial = true;
            }

            return result | resultSpecial;
        }

        /// <summary>
        /// Returns the process's full Win32 image path, or empty when the open, the query or
        /// anything between them fails. Once the open succeeds, the finally block closes the handle
        /// on every path.
        /// </summary>
        private string GetProcessExecutablePathIfRunning(int processId)
        {
            IntPtr hProcess = OpenProcess(PROCESS_QUERY_LIMITED_INFORMATION, false, processId);
            if (hProcess == IntPtr.Zero)
                return string.Empty;

            try
            {
                var capacity = 1024;
                var exeNameBuilder = new StringBuilder(capacity);
                // Passes the capacity as a character count. An image path too long for the
                // 1024-character buffer makes the query fail, and the result is then empty.
                uint bufferSize = (uint)exeNameBuilder.Capacity;
                if (QueryFullProcessImageName(hProcess, 0 /*use win32 path format*/, exeNameBuilder, ref bufferSize))
                    return exeNameBuilder.ToString();
                else
                    return string.Empty; // Could not get path
            }
            catch (Exception)
            {
                return string.Empty;
            }
            finally
            {
                CloseHandle(hProcess);
            }
        }
    }
}
