/*
 * Wraps Win32 process and token calls: a WOW64 check, the account name read from a process token,
 * and enabling a privilege in this process's token. The two user-name methods share one path: the
 * id overload opens a handle and delegates to the handle overload. The two privilege methods share
 * EnablePrivilege, which keeps the result of each native step in order. Handles opened here are
 * closed in finally blocks on every path.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Principal;
using Vanara.Security.AccessControl;

namespace Diag.Collect.Win.Api
{
    /// <summary>Process facts and token rights that .NET does not give directly.</summary>
    public static class SdProcess
    {
        /// <summary>Privileges this process may enable in its own token.</summary>
        public enum TokenPrivilege
        {
            SeShutdownPrivilege,
            SeDebugPrivilege,
            SeBackupPrivilege,
            SeRestorePrivilege,
            SeSecurityPrivilege,
        }

        /// <summary>
        /// True when the process (this one for null) is a 32-bit process running on 64-bit Windows.
        /// </summary>
        public static bool IsWow64Process(Process process = null)
        {
            // With no process given, the current process's handle is used.
            var handle = process?.Handle ?? Process.GetCurrentProcess().Handle;
            // A false return means the call itself failed, not that the process is 64-bit, so it
            // is raised as a Win32Exception.
            if (!IsWow64Process(handle, out bool isWow64))
                throw new Win32Exception(Marshal.GetLastWin32Error());
            return isWow64;
        }

        /// <summary>DOMAIN\user of the account a process runs as, read from its token.</summary>
        public static string GetProcessUserName(IntPtr processHandle)
        {
            if (!OpenProcessToken(processHandle, TOKEN_QUERY, out IntPtr token))
                throw new Win32Exception(Marshal.GetLastWin32Error());
            try
            {
                // The identity is built from the token and disposed once its name is read; the
                // token itself is closed in the finally block.
                using (var identity = new WindowsIdentity(token))
                    return identity.Name;
            }
            finally
            {
                CloseHandle(token);
            }
        }

        /// <summary>As above, for a process given by id (opened with limited query rights).</summary>
        public static string GetProcessUserName(int processId)
        {
            var handle = OpenProcess(PROCESS_QUERY_LIMITED_INFORMATION, false, processId);
            // A zero handle means OpenProcess failed, and the last error says why.
            if (handle == IntPtr.Zero)
                throw new Win32Exception(Marshal.GetLastWin32Error());
            try
            {
                return GetProcessUserName(handle);
            }
            finally
            {
                CloseHandle(handle);
            }
        }

        /// <summary>Enables a privilege in this process's token; false when that fails.</summary>
        public static bool AddTokenPrivilege(SystemPrivilege privilege)
        {
            // Builds the native name from the enum name; a member named Debug, for example,
            // becomes SeDebugPrivilege. The results are then reduced to their Success value.
            return EnablePrivilege("Se" + privilege + "Privilege").Success;
        }

        /// <summary>Enables a privilege in this process's token, with the result of each call made.</summary>
        public static WinApiCallResults AddTokenPrivilegeWithReturnCodes(TokenPrivilege privilege)
        {
            // TokenPrivilege names are already complete native names, such as SeBackupPrivilege,
            // so no prefix is added.
            return EnablePrivilege(privilege.ToString());
        }

        /// <summary>
        /// Records one code per step, 0 for success, and stops at the first failing step. When the
        /// privilege is not held, the results read: OpenProcessToken 0, LookupPrivilegeValue 0,
        /// AdjustTokenPrivileges 1300 (ERROR_NOT_ALL_ASSIGNED).
        /// </summary>
        private static WinApiCallResults EnablePrivilege(string name)
        {
            var results = new WinApiCallResults();
            if (!OpenProcessToken(Process.GetCurrentProcess().Handle, TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY, out IntPtr token))
            {
                results.AddResult("OpenProcessToken", Marshal.GetLastWin32Error());
                return results;
            }
            results.AddResult("OpenProcessToken", 0);

            try
            {
                // A null system name looks the privilege up on the local system.
                if (!LookupPrivilegeValue(null, name, out long luid))
                {
                    results.AddResult("LookupPrivilegeValue", Marshal.GetLastWin32Error());
                    return results;
                }
                results.AddResult("LookupPrivilegeValue", 0);

                // This is one LUID_AND_ATTRIBUTES entry laid out flat. Pack = 4 keeps the 64-bit
                // LUID at offset 4, where the native struct has it.
                var state = new TOKEN_PRIVILEGES { PrivilegeCount = 1, Luid = luid, Attributes = SE_PRIVILEGE_ENABLED };
                // AdjustTokenPrivileges succeeds even when the privilege is not held; the last
                // error (ERROR_NOT_ALL_ASSIGNED) tells.
                AdjustTokenPrivileges(token, false, ref state, 0, IntPtr.Zero, IntPtr.Zero);
                results.AddResult("AdjustTokenPrivileges", Marshal.GetLastWin32Error());
                return results;
            }
            finally
            {
                // Runs on every path after the token was opened, including the early returns.
                CloseHandle(token);
            }
        }

        private const uint TOKEN_QUERY = 0x0008;
        private const uint TOKEN_ADJUST_PRIVILEGES = 0x0020;
        private const uint SE_PRIVILEGE_ENABLED = 0x00000002;
        private const uint PROCESS_QUERY_LIMITED_INFORMATION = 0x1000;

        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        private struct TOKEN_PRIVILEGES
        {
            public uint PrivilegeCount;
            public long Luid;
            public uint Attributes;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool IsWow64Process(IntPtr hProcess, [MarshalAs(UnmanagedType.Bool)] out bool wow64Process);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr OpenProcess(uint dwDesiredAccess, bool bInheritHandle, int dwProcessId);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr hObject);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool OpenProcessToken(IntPtr processHandle, uint desiredAccess, out IntPtr tokenHandle);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LookupPrivilegeValue(string lpSystemName, string lpName, out long lpLuid);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool AdjustTokenPrivileges(IntPtr tokenHandle, bool disableAllPrivileges, ref TOKEN_PRIVILEGES newState,
            uint bufferLength, IntPtr previousState, IntPtr returnLength);
    }
}
