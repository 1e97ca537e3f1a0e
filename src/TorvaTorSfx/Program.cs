/*
 * Runs the self-extracting launcher. It parses the command line and answers help or version
 * requests at once. It then fills the shared ValleVanProperties and opens the log, which reads the
 * BaseDir set just before, so that order matters. Next it either reports the result of an update
 * run, or downloads a newer launcher and exits, or extracts the bundled archive and runs the
 * program inside it, returning that program's exit code as its own.
 */
using System;
using System.IO;
using System.Reflection;
using Diag.CmdLineCommands;
using Diag.Lib;
using Diag.Win;

namespace Diag.Sfx
{
    /// <summary>
    /// TorvaTorSfx.exe: checks for an update, extracts the bundled TorvaTor.7z and runs TorvaTor.exe.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var cmdLine = CmdLine.CreateAndInit(args, null);
            var assembly = Assembly.GetExecutingAssembly();
            // A single-file app has no Location: ExeFile is then the exe this process runs from.
            var executingAssembly = string.IsNullOrEmpty(assembly.Location) ? new ExecutingAssembly(assembly, Environment.ProcessPath) : new ExecutingAssembly(assembly);
            var quickExit = cmdLine.CheckIfQuickExit();
            if (quickExit != SfxExit.Code.Ok)
            {
                // Any non-Ok quick exit prints the help text for Help and the version otherwise,
                // and its code becomes the process exit code.
                Console.WriteLine(quickExit == SfxExit.Code.Help ? cmdLine.Help : executingAssembly.Version);
                return (int)quickExit;
            }

            SdConsole.Init(cmdLine);
            var baseDir = cmdLine.FindCommand<CmdLineStrArg>(CmdLineShared.SdBase).Value;
            var properties = ValleVanProperties.Current;
            properties.CmdLine = cmdLine;
            // With no SdBase argument, the base directory is the system temp folder.
            properties.BaseDir = BaseDir.Create(string.IsNullOrEmpty(baseDir) ? Path.GetTempPath() : baseDir);
            properties.ExecutingAssembly = executingAssembly;
            properties.Update = new Update(executingAssembly, cmdLine);
            properties.AddSdLauncher();
            LogFile.Current.InitValleVanLog(properties.BaseDir, cmdLine, "TorvaTorSfx");

            var state = properties.Update.InitStateFromCmdLine();
            if (state == Update.StateType.Update)
                return (int)(properties.Update.IsSdUpdateSuccess(null) ? SfxExit.Code.ExitAsUpdated : SfxExit.Code.ErrorUnknown);

            var exeAsConsole = new ExeAsConsole(executingAssembly, cmdLine, properties.Update);
            // On non-Windows the downloaded file gets execute bits for user, group and other added
            // to its mode so it can be run; Windows needs no such step, hence null.
            if (exeAsConsole.IsUpdateAvailable(state, SfxProperties.TorvaTorJson, out var dlVersion) &&
                exeAsConsole.UpdateFile(SfxProperties.TorvaTorSfxExe, dlVersion,
                    OperatingSystem.IsWindows() ? null : file => File.SetUnixFileMode(file, File.GetUnixFileMode(file) | UnixFileMode.UserExecute | UnixFileMode.GroupExecute | UnixFileMode.OtherExecute)) == Download.StatusType.ExitAsUpdated)
                return (int)SfxExit.Code.ExitAsUpdated;

            var extract = new SfxExtract(cmdLine, SdConsole.WriteLine);
            var sfxExit = extract.Sfx();
            if (sfxExit.ExitCode != SfxExit.Code.Ok)
                return (int)sfxExit.ExitCode;

            return (int)exeAsConsole.LaunchAndWait(extract.SfxDir, SfxProperties.TorvaTorExe);
        }
    }
}
