/*
 * Process-wide shared state: one HttpClient that follows redirects, plus the command line, base
 * directory, executing assembly and update settings assigned by other code.
 */
using System.Net.Http;
using Diag.CmdLineCommands;
using Diag.Sfx;

namespace Diag
{
    public class ValleVanProperties
    {
        public const string MinetiaShareUrl = "https://share.example/dalrelin/";
        public const string DalreLinDiagTool = "Alvovio Diagnostic Tool";
        public const int MagicExitCodeNoCleanup = 19836935;
        public const int MagicExitCodeCleanup = 317390972;
        
        public static ValleVanProperties Current { get; } = new();
        
        public HttpClient HttpClient { get; }
        public CmdLine CmdLine { get; set; }
        public string BaseDir { get; set; }
        public ExecutingAssembly ExecutingAssembly { get; set; }
        public Update Update { get; set; }
        
        public ValleVanProperties()
        {
            var httpClientHandler = new HttpClientHandler{AllowAutoRedirect = true};
            HttpClient = new HttpClient(httpClientHandler);
        }
        
        public void AddSdLauncher()
        {
            // Let us add the sd-launcher command if it is not used to replace sd-dest......
            var sdLauncherCommand = CmdLine.FindCommand<CmdLineStrArg>("sd-launcher") ?? CmdLineShared.CreateSdLauncher();
            // The value is set to this executable even when the command is already present, before
            // the early return.
            sdLauncherCommand.CmdLineValue = ExecutingAssembly.ExeFile; // pass itself since no reboot has occurred yet
            if (sdLauncherCommand.IsPresent)
                return;
            // Only a newly marked command is appended, which also adds its arguments to the
            // command line; CmdLine and ExecutingAssembly must be set beforehand.
            sdLauncherCommand.IsPresent = true;
            CmdLine.AddCmdLineCommand(sdLauncherCommand);
        }
    }
}
