/*
 * Reads three facts from the current process's own access token: whether it is an AppContainer,
 * its integrity level RID and its AppContainer SID. Each method opens the token for query, calls
 * GetTokenInformation and closes the handle in a finally block. The two variable-length queries
 * first call with a null buffer to learn the size, then allocate that many bytes of unmanaged
 * memory and free them before returning. A failed open or query gives false or null rather than an
 * exception.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace BriroZa.Sandbox;

/// <summary>
/// Reads the current process token: whether it runs in an AppContainer, its integrity level and
/// its AppContainer SID.
/// </summary>
internal static class SandboxDetect
{
    /// <summary>
    /// Returns false both when the token cannot be opened or queried and when it is not an
    /// AppContainer, so callers cannot tell these cases apart.
    /// </summary>
    internal static bool IsRunningInAppContainer()
    {
        if (!SandboxNative.OpenProcessToken(SandboxNative.GetCurrentProcess(), SandboxNative.TOKEN_QUERY, out var token))
        {
            return false;
        }
        try
        {
            // TokenIsAppContainer yields a single DWORD, so a four-byte buffer is enough and no
            // size probe is needed.
            var value = Marshal.AllocHGlobal(sizeof(int));
            try
            {
                if (!SandboxNative.GetTokenInformation(token,
                        SandboxNative.TOKEN_INFORMATION_CLASS.TokenIsAppContainer,
                        value, sizeof(int), out _))
                {
                    return false;
                }
                return Marshal.ReadInt32(value) != 0;
            }
            finally
            {
                Marshal.FreeHGlobal(value);
            }
        }
        finally
        {
            SandboxNative.CloseHandle(token);
        }
    }

    /// <summary>The integrity level RID (untrusted 0, low 4096, medium 8192, high 12288), or null if it cannot be read.</summary>
    internal static int? GetIntegrityLevelRid()
    {
        if (!SandboxNative.OpenProcessToken(SandboxNative.GetCurrentProcess(), SandboxNative.TOKEN_QUERY, out var token))
        {
            return null;
        }
        try
        {
            // A size probe whose failure is expected; only the byte count it reports in needed is
            // used.
            SandboxNative.GetTokenInformation(token,
                SandboxNative.TOKEN_INFORMATION_CLASS.TokenIntegrityLevel,
                IntPtr.Zero, 0, out var needed);
            if (needed <= 0)
            {
                return null;
            }
            var buffer = Marshal.AllocHGlobal(needed);
            try
            {
                if (!SandboxNative.GetTokenInformation(token,
                        SandboxNative.TOKEN_INFORMATION_CLASS.TokenIntegrityLevel,
                        buffer, needed, out _))
                {
                    return null;
                }
                // The buffer begins with a TOKEN_MANDATORY_LABEL whose SID pointer points into the
                // same buffer, so the SID must be read before the finally frees it.
                var attributes = Marshal.PtrToStructure<SandboxNative.SID_AND_ATTRIBUTES>(buffer);
                if (attributes.Sid == IntPtr.Zero)
                {
                    return null;
                }
                var sddl = new SecurityIdentifier(attributes.Sid).Value;
                // The RID is the last dash-separated part of the SDDL string: S-1-16-8192 parses
                // to 8192, medium. No dash or a trailing dash yields null.
                var cut = sddl.LastIndexOf('-');
                if (cut < 0 || cut == sddl.Length - 1)
                {
                    return null;
                }
                return int.TryParse(sddl[(cut + 1)..], out var rid) ? rid : null;
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
        finally
        {
            SandboxNative.CloseHandle(token);
        }
    }

    /// <summary>The AppContainer SID of the current process, or null when it is not one.</summary>
    internal static SecurityIdentifier? GetOwnAppContainerSid()
    {
        if (!SandboxNative.OpenProcessToken(SandboxNative.GetCurrentProcess(), SandboxNative.TOKEN_QUERY, out var token))
        {
            return null;
        }
        try
        {
            SandboxNative.GetTokenInformation(token,
                SandboxNative.TOKEN_INFORMATION_CLASS.TokenAppContainerSid,
                IntPtr.Zero, 0, out var needed);
            if (needed <= 0)
            {
                return null;
            }
            var buffer = Marshal.AllocHGlobal(needed);
            try
            {
                if (!SandboxNative.GetTokenInformation(token,
                        SandboxNative.TOKEN_INFORMATION_CLASS.TokenAppContainerSid,
                        buffer, needed, out _))
                {
                    return null;
                }
                var info = Marshal.PtrToStructure<SandboxNative.TOKEN_APPCONTAINER_INFORMATION>(buffer);
                // The SID pointer points into the buffer, so the SecurityIdentifier is built
                // before it is freed. A process that is not an AppContainer has a null pointer
                // here and gets null.
                return info.TokenAppContainer == IntPtr.Zero ? null : new SecurityIdentifier(info.TokenAppContainer);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
        finally
        {
            SandboxNative.CloseHandle(token);
        }
    }
}
