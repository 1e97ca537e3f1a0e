using System;
using System.IO.Pipes;
using System.Threading;
using System.Windows;
using Diag.Sandbox;

namespace BriroZa.Sandbox;

/// <summary>
/// The contained viewer's liveness channel to its broker: a connection the broker holds open
/// until it stops. When it ends, the broker is gone (closed or crashed) and the viewer shuts down
/// with it, since nothing can be brokered any more.
/// </summary>
internal static class BrokerLiveness
{
    private const int ConnectTimeoutMs = 10000;

    internal static void Watch(string pipeName, Application app)
    {
        var thread = new Thread(() =>
        {
            try
            {
                using var pipe = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut);
                pipe.Connect(ConnectTimeoutMs);
                BrokerFraming.WriteMessage(pipe, BrokerJson.Serialize(new BrokerRequest
                {
                    Op = BrokerOps.Liveness,
                    RequestId = Guid.NewGuid().ToString("N")
                }));
                // The broker answers nothing on this channel; the read returns when it closes.
                BrokerFraming.ReadMessage(pipe);
            }
            catch (Exception)
            {
                // a broker that cannot be reached counts as gone
            }
            app.Dispatcher.BeginInvoke((Action)(() => app.Shutdown()));
        })
        { IsBackground = true, Name = "SandboxBrokerLiveness" };
        thread.Start();
    }
}
