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
            return switches.Has(CmdLineShared.SdSandboxSelfTest)
                ? SandboxSelfTest.Run()
                : RunViewer(switches.Value(CmdLineShared.SdBrokerPipe));
        }

        if (switches.Has(CmdLineShared.SdNoSandbox) || switches.Has(CmdLineShared.NoSandboxSwitch))
        {
            return RunViewer(null);
        }

        return SandboxLauncher.RunOuter(args, switches);
    }

    /// <summary>With a broker pipe, the viewer is contained and ends when its broker does.</summary>
    internal static int RunViewer(string brokerPipe)
    {
        var app = new App();
        app.InitializeComponent();
        if (!string.IsNullOrEmpty(brokerPipe))
        {
            BrokerLiveness.Watch(brokerPipe, app);
        }
        return app.Run();
    }
}
