using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows;
using Diag;
using Diag.CmdLineCommands;
using Diag.Lib;

namespace BriroZa.Sandbox;

/// <summary>
/// The broker role: prepares the AppContainer (profile, application directory access, journal of
/// earlier grants, instance temp), serves the broker pipe, starts the viewer inside the container
/// and runs until the viewer exits.
/// </summary>
internal static class SandboxLauncher
{
    private const string ProfileDisplayName = "BriroZa";
    private const string ProfileDescription = "Sandbox for the Alvovio Diagnostic Tool Viewer";

    /// <summary>Outside the container: the grant journal must not be writable by the contained viewer.</summary>
    private static string BrokerRoot => Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Alvovio", "BriroZa3", "Broker");

    internal static int RunOuter(string[] args, SandboxArgs switches)
    {
        var ownPid = Process.GetCurrentProcess().Id;
        InitLog(args, ownPid);
        foreach (var problem in CmdLineShared.ValidateSandboxSwitches())
        {
            LogFile.Current.WriteAlways(problem);
        }

        var app = new OuterApp();

        AppContainerProfile profile;
        GrantJournal journal;
        string instanceTemp;
        try
        {
            profile = AppContainerProfile.EnsureCreated(AppContainerProfile.DefaultMoniker, ProfileDisplayName, ProfileDescription);
            journal = GrantJournal.Open(BrokerRoot);
            // Grants left behind by broker runs that ended without releasing them.
            journal.ReplayAndRevokeOrphans(new[] { profile.Sid }, false);
            profile.PurgeStaleTemp(TimeSpan.FromDays(1));
            if (!profile.TryEnsureApplicationDirectoryAccessible(AppContext.BaseDirectory, journal,
                    switches.Has(CmdLineShared.SdSandboxGrantAppDir), out var failureReason))
            {
                MessageBox.Show(failureReason, Diag.Properties.Current.ToolName);
                return 1;
            }
            instanceTemp = profile.CreateInstanceTemp(ownPid);
        }
        catch (Exception ex)
        {
            LogFile.Current.WriteAlways(ex, "The viewer sandbox could not be prepared");
            MessageBox.Show("The viewer sandbox could not be prepared: " + ex.Message, Diag.Properties.Current.ToolName);
            return 1;
        }

        var pipeName = "BriroZa3.broker." + Guid.NewGuid().ToString("N");
        using var dispatcher = new BrokerDispatcher(profile, journal, instanceTemp, app.Dispatcher);
        using var server = new BrokerServer(pipeName, profile.Sid, WindowsIdentity.GetCurrent().User, dispatcher);
        server.Start();

        // The viewer gets the caller's arguments less any sandbox switch, then the ones that make
        // it the contained viewer of this broker.
        var innerArgs = new List<string>(switches.Others)
        {
            CmdLineShared.SdInner,
            CmdLineShared.SdBrokerPipe, pipeName,
            CmdLineShared.SdAcTemp, instanceTemp,
            CmdLineShared.SdOuterPid, ownPid.ToString()
        };
        // The archive named by sd-open is granted to the container, and the viewer opens the
        // granted path.
        var openAt = innerArgs.IndexOf(CmdLineShared.SdOpen) + 1;
        if (openAt > 0 && openAt < innerArgs.Count)
        {
            var grant = BrokerProgress.AcquireWithProgress(innerArgs[openAt], profile.Sid, instanceTemp, journal);
            if (grant != null)
            {
                dispatcher.Keep(grant);
                innerArgs[openAt] = grant.EffectivePath;
            }
        }
        if (switches.Has(CmdLineShared.SdSandboxSelfTest))
        {
            innerArgs.Add(CmdLineShared.SdSandboxSelfTest);
        }

        Process inner;
        try
        {
            inner = StartInAppContainer(Environment.ProcessPath, innerArgs, profile.Sid, instanceTemp);
        }
        catch (Exception ex)
        {
            LogFile.Current.WriteAlways(ex, "The viewer could not be started in the sandbox");
            MessageBox.Show("The viewer could not be started in the sandbox: " + ex.Message, Diag.Properties.Current.ToolName);
            return 1;
        }
        LogFile.Current.Write($"Started the contained viewer, process {inner.Id}.");
        dispatcher.SetInnerProcessId((uint)inner.Id);

        var exitCode = 0;
        var waiter = new Thread(() =>
        {
            inner.WaitForExit();
            exitCode = inner.ExitCode;
            app.Dispatcher.BeginInvoke((Action)(() => app.Shutdown(exitCode)));
        }) { IsBackground = true, Name = "SandboxInnerWait" };
        waiter.Start();

        app.Run();
        LogFile.Current.Write($"The contained viewer exited with code {exitCode}.");
        return exitCode;
    }

    /// <summary>
    /// sd-sandbox-cleanup: revokes every grant still journaled for the container, then removes the
    /// container profile with its folder.
    /// </summary>
    internal static int Cleanup(string[] args)
    {
        InitLog(args, Process.GetCurrentProcess().Id);
        var sid = AppContainerProfile.TryDeriveSid(AppContainerProfile.DefaultMoniker);
        if (sid != null)
        {
            var journal = GrantJournal.Open(BrokerRoot);
            var revoked = journal.ReplayAndRevokeOrphans(new[] { sid }, true);
            LogFile.Current.WriteAlways($"Sandbox cleanup revoked {revoked} grant(s).");
        }
        var hr = SandboxNative.DeleteAppContainerProfile(AppContainerProfile.DefaultMoniker);
        LogFile.Current.WriteAlways($"Sandbox cleanup removed the container profile (HRESULT 0x{hr:X8}).");
        return hr < 0 ? 1 : 0;
    }

    private static void InitLog(string[] args, int pid)
    {
        Diag.Properties.Current.IsViewer = true;
        var cmdLine = new CmdLine(args);
        cmdLine.Commands.AddRange(CmdLineShared.Commands);
        cmdLine.Init();
        Diag.Properties.Current.CmdLine = cmdLine;
        LogFile.Current.Init(Path.Combine(Os.GetEnvironmentTemp(), $"BriroZa{pid}.log"), cmdLine, false);
    }

    /// <summary>Starts the executable inside the AppContainer with no capabilities.</summary>
    private static Process StartInAppContainer(string exePath, IList<string> args, SecurityIdentifier containerSid, string currentDirectory)
    {
        var commandLine = new StringBuilder(QuoteArg(exePath));
        foreach (var arg in args)
        {
            commandLine.Append(' ').Append(QuoteArg(arg));
        }

        var sidBytes = new byte[containerSid.BinaryLength];
        containerSid.GetBinaryForm(sidBytes, 0);
        IntPtr pSid = IntPtr.Zero, pCapabilities = IntPtr.Zero, attributeList = IntPtr.Zero;
        var listInitialized = false;
        try
        {
            pSid = Marshal.AllocHGlobal(sidBytes.Length);
            Marshal.Copy(sidBytes, 0, pSid, sidBytes.Length);
            var capabilities = new SandboxNative.SECURITY_CAPABILITIES { AppContainerSid = pSid };
            pCapabilities = Marshal.AllocHGlobal(Marshal.SizeOf<SandboxNative.SECURITY_CAPABILITIES>());
            Marshal.StructureToPtr(capabilities, pCapabilities, false);

            // The first call only reports the size the attribute list needs.
            var size = IntPtr.Zero;
            SandboxNative.InitializeProcThreadAttributeList(IntPtr.Zero, 1, 0, ref size);
            attributeList = Marshal.AllocHGlobal(size);
            if (!SandboxNative.InitializeProcThreadAttributeList(attributeList, 1, 0, ref size))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            listInitialized = true;
            if (!SandboxNative.UpdateProcThreadAttribute(attributeList, 0,
                    SandboxNative.PROC_THREAD_ATTRIBUTE_SECURITY_CAPABILITIES, pCapabilities,
                    (IntPtr)Marshal.SizeOf<SandboxNative.SECURITY_CAPABILITIES>(), IntPtr.Zero, IntPtr.Zero))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            var startup = new SandboxNative.STARTUPINFOEX { lpAttributeList = attributeList };
            startup.StartupInfo.cb = Marshal.SizeOf<SandboxNative.STARTUPINFOEX>();
            if (!SandboxNative.CreateProcess(exePath, commandLine.ToString(), IntPtr.Zero, IntPtr.Zero, false,
                    SandboxNative.EXTENDED_STARTUPINFO_PRESENT | SandboxNative.CREATE_UNICODE_ENVIRONMENT, IntPtr.Zero,
                    currentDirectory, ref startup, out var info))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            try
            {
                // Taken while the creation handle is still open, so the id cannot have been reused.
                return Process.GetProcessById(info.dwProcessId);
            }
            finally
            {
                SandboxNative.CloseHandle(info.hThread);
                SandboxNative.CloseHandle(info.hProcess);
            }
        }
        finally
        {
            if (listInitialized)
            {
                SandboxNative.DeleteProcThreadAttributeList(attributeList);
            }
            if (attributeList != IntPtr.Zero) Marshal.FreeHGlobal(attributeList);
            if (pCapabilities != IntPtr.Zero) Marshal.FreeHGlobal(pCapabilities);
            if (pSid != IntPtr.Zero) Marshal.FreeHGlobal(pSid);
        }
    }

    /// <summary>Quotes one argument the way the C runtime splits a command line.</summary>
    private static string QuoteArg(string arg)
    {
        if (!string.IsNullOrEmpty(arg) && arg.IndexOfAny(new[] { ' ', '\t', '"' }) < 0)
        {
            return arg;
        }
        var quoted = new StringBuilder("\"");
        var backslashes = 0;
        foreach (var c in arg ?? string.Empty)
        {
            if (c == '\\')
            {
                backslashes++;
                continue;
            }
            // Backslashes before a quote are doubled, and the quote itself escaped.
            quoted.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
            backslashes = 0;
            quoted.Append(c);
        }
        // Backslashes before the closing quote are doubled too.
        quoted.Append('\\', backslashes * 2).Append('"');
        return quoted.ToString();
    }
}
