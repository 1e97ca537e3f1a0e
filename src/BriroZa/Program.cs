using System;
using BriroZa.Sandbox;
using Diag.CmdLineCommands;

namespace BriroZa;

/// <summary>
/// Entry point. One executable plays three roles: the broker that starts the viewer inside the
/// AppContainer (the default), the contained viewer (sd-inner), and the viewer without a sandbox
/// (sd-no-sandbox / --no-sandbox). sd-sandbox-cleanup removes the sandbox and exits.
/// </summary>
internal static class Program
{
    [STAThread]
    internal static int Main(string[] args)
    {
        var switches = SandboxArgs.Parse(args);

        if (switches.Has(CmdLineShared.SdSandboxCleanup))
        {
            return SandboxLauncher.Cleanup(args);
        }

        if (switches.Has(CmdLineShared.SdInner))
        {
            // The contained viewer checks its own boundaries instead of starting when asked to.
            return switches.Has(CmdLineShared.SdSandboxSelfTest) ? SandboxSelfTest.Run() : RunViewer();
        }

        if (switches.Has(CmdLineShared.SdNoSandbox) || switches.Has(CmdLineShared.NoSandboxSwitch))
        {
            return RunViewer();
        }

        return SandboxLauncher.RunOuter(args, switches);
    }

    internal static int RunViewer()
    {
        var app = new App();
        app.InitializeComponent();
        return app.Run();
    }
}
