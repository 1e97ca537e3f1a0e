/*
 * P/Invoke declarations for the AppContainer sandbox. A container SID comes from
 * CreateAppContainerProfile or DeriveAppContainerSidFromAppContainerName, and is released with
 * FreeSid. To start a process inside the container, the attribute list is sized and then filled by
 * InitializeProcThreadAttributeList. UpdateProcThreadAttribute then stores a pointer to
 * SECURITY_CAPABILITIES in that list. CreateProcess receives the list through STARTUPINFOEX
 * together with EXTENDED_STARTUPINFO_PRESENT, and DeleteProcThreadAttributeList frees it
 * afterwards. The token queries and GetNamedPipeClientProcessId let a process check its own
 * container, or find the process on the other end of a pipe.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace BriroZa.Sandbox;

/// <summary>
/// The Win32 calls the sandbox makes: AppContainer profiles (userenv), process tokens and SIDs
/// (advapi32), named-pipe client identification and AppContainer process creation (kernel32).
/// </summary>
internal static class SandboxNative
{
    /// <summary>
    /// The access right GetTokenInformation needs to read the classes below.
    /// </summary>
    internal const uint TOKEN_QUERY = 0x0008;

    /// <summary>
    /// Without this flag CreateProcess reads the argument as a plain STARTUPINFO, so
    /// lpAttributeList and the container it carries are ignored.
    /// </summary>
    internal const uint EXTENDED_STARTUPINFO_PRESENT = 0x00080000;
    internal const uint CREATE_UNICODE_ENVIRONMENT = 0x00000400;
    /// <summary>
    /// The attribute key whose value is a pointer to SECURITY_CAPABILITIES, with cbSize set to that
    /// struct's marshaled size.
    /// </summary>
    internal static readonly IntPtr PROC_THREAD_ATTRIBUTE_SECURITY_CAPABILITIES = (IntPtr)0x00020009;

    /// <summary>
    /// The values must equal the native enum's numbers, because they are passed to
    /// GetTokenInformation unchanged.
    /// </summary>
    internal enum TOKEN_INFORMATION_CLASS
    {
        TokenIntegrityLevel = 25,
        TokenIsAppContainer = 29,
        TokenAppContainerSid = 31,
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct SID_AND_ATTRIBUTES
    {
        public IntPtr Sid;
        public uint Attributes;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct TOKEN_APPCONTAINER_INFORMATION
    {
        public IntPtr TokenAppContainer;
    }

    /// <summary>
    /// Capabilities points to CapabilityCount SID_AND_ATTRIBUTES entries; IntPtr.Zero with a count
    /// of 0 gives a container with no capabilities.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct SECURITY_CAPABILITIES
    {
        public IntPtr AppContainerSid;
        public IntPtr Capabilities;
        public uint CapabilityCount;
        public uint Reserved;
    }

    /// <summary>
    /// Field order and sizes must match the native struct because it is embedded in STARTUPINFOEX;
    /// cb must hold the size of STARTUPINFOEX when the extended flag is used.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct STARTUPINFO
    {
        public int cb;
        public string lpReserved;
        public string lpDesktop;
        public string lpTitle;
        public int dwX;
        public int dwY;
        public int dwXSize;
        public int dwYSize;
        public int dwXCountChars;
        public int dwYCountChars;
        public int dwFillAttribute;
        public int dwFlags;
        public short wShowWindow;
        public short cbReserved2;
        public IntPtr lpReserved2;
        public IntPtr hStdInput;
        public IntPtr hStdOutput;
        public IntPtr hStdError;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct STARTUPINFOEX
    {
        public STARTUPINFO StartupInfo;
        public IntPtr lpAttributeList;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct PROCESS_INFORMATION
    {
        public IntPtr hProcess;
        public IntPtr hThread;
        public int dwProcessId;
        public int dwThreadId;
    }

    /// <summary>
    /// Returns an HRESULT rather than setting the last error; it fails for a name that already has
    /// a profile, and in that case the SID can be obtained from
    /// DeriveAppContainerSidFromAppContainerName instead.
    /// </summary>
    [DllImport("userenv.dll", CharSet = CharSet.Unicode)]
    internal static extern int CreateAppContainerProfile(string pszAppContainerName, string pszDisplayName,
        string pszDescription, SID_AND_ATTRIBUTES[] pCapabilities, int dwCapabilityCount, out IntPtr ppSidAppContainerSid);

    [DllImport("userenv.dll", CharSet = CharSet.Unicode)]
    internal static extern int DeriveAppContainerSidFromAppContainerName(string pszAppContainerName, out IntPtr ppsidAppContainerSid);

    [DllImport("userenv.dll", CharSet = CharSet.Unicode)]
    internal static extern int DeleteAppContainerProfile(string pszAppContainerName);

    /// <summary>
    /// Takes the SID in string form; the returned path is allocated by the system and must be freed
    /// with CoTaskMemFree.
    /// </summary>
    [DllImport("userenv.dll", CharSet = CharSet.Unicode)]
    internal static extern int GetAppContainerFolderPath(string pszAppContainerSid, out IntPtr ppszPath);

    [DllImport("advapi32.dll")]
    internal static extern IntPtr FreeSid(IntPtr pSid);

    /// <summary>
    /// The token handle must be released with CloseHandle.
    /// </summary>
    [DllImport("advapi32.dll", SetLastError = true)]
    internal static extern bool OpenProcessToken(IntPtr processHandle, uint desiredAccess, out IntPtr tokenHandle);

    /// <summary>
    /// With a zero length this call fails and sets returnLength to the size the buffer needs, so
    /// callers usually call it twice.
    /// </summary>
    [DllImport("advapi32.dll", SetLastError = true)]
    internal static extern bool GetTokenInformation(IntPtr tokenHandle, TOKEN_INFORMATION_CLASS tokenInformationClass,
        IntPtr tokenInformation, int tokenInformationLength, out int returnLength);

    /// <summary>
    /// Returns a pseudo-handle, which does not need closing.
    /// </summary>
    [DllImport("kernel32.dll")]
    internal static extern IntPtr GetCurrentProcess();

    [DllImport("kernel32.dll", SetLastError = true)]
    internal static extern bool CloseHandle(IntPtr handle);

    [DllImport("kernel32.dll", SetLastError = true)]
    internal static extern bool GetNamedPipeClientProcessId(SafePipeHandle pipe, out uint clientProcessId);

    /// <summary>
    /// First called with IntPtr.Zero to learn lpSize (this call returns false), then again with a
    /// buffer of that size.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true)]
    internal static extern bool InitializeProcThreadAttributeList(IntPtr lpAttributeList, int dwAttributeCount,
        int dwFlags, ref IntPtr lpSize);

    /// <summary>
    /// The list stores the lpValue pointer rather than a copy, so the SECURITY_CAPABILITIES memory
    /// must stay valid until CreateProcess returns.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true)]
    internal static extern bool UpdateProcThreadAttribute(IntPtr lpAttributeList, uint dwFlags, IntPtr attribute,
        IntPtr lpValue, IntPtr cbSize, IntPtr lpPreviousValue, IntPtr lpReturnSize);

    [DllImport("kernel32.dll")]
    internal static extern void DeleteProcThreadAttributeList(IntPtr lpAttributeList);

    /// <summary>
    /// On success, hProcess and hThread in PROCESS_INFORMATION are open handles that the caller
    /// closes with CloseHandle.
    /// </summary>
    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    internal static extern bool CreateProcess(string lpApplicationName, string lpCommandLine, IntPtr lpProcessAttributes,
        IntPtr lpThreadAttributes, bool bInheritHandles, uint dwCreationFlags, IntPtr lpEnvironment,
        string lpCurrentDirectory, ref STARTUPINFOEX lpStartupInfo, out PROCESS_INFORMATION lpProcessInformation);
}
