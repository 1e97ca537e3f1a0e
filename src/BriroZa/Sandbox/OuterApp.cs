using System.Windows;

namespace BriroZa.Sandbox;

/// <summary>
/// The broker's own application object; it runs until it is shut down explicitly.
/// </summary>
internal sealed class OuterApp : Application
{
    internal OuterApp()
    {
        // The broker has no main window that should end it; closing windows never stops the
        // application.
        ShutdownMode = ShutdownMode.OnExplicitShutdown;
    }
}
