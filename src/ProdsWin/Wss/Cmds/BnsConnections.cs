/*
 * Declares a WSS collection step that runs curl.exe to attempt a WebSocket upgrade through a fixed
 * proxy, saving the reply as BnsConnections.txt under the Bns Connections view; running and
 * archiving are left to the WssProcess base.
 */
using Diag.Collect.LogProd;
using Diag.Lib;

namespace Diag.Collect.Products.Win.Wss.Cmds
{
    public class BnsConnections : WssProcess
    {
        public override string NameSpace => new ObjectName().Namespace;

        protected override string InitialTitle => "Collecting WSS Bns Connections";
        protected override string AppName => "curl.exe";
        /// <summary>
        /// -m5 caps the request at five seconds, -x sets the proxy, -k skips certificate checks and
        /// -Ni prints unbuffered output with response headers, so the archived text shows the
        /// handshake reply.
        /// </summary>
        protected override string Args => "-m5 -H \"x-syvenor-agent-type: wss-agent\" -H \"x-syvenor-authenticated-user: dXNlci5uYW1l\" -H \"x-syvenor-device-id: aaaaaaaa-bbbb-cccc-dddd-eeeeeeeeeeee\" -k -Ni -H \"Connection: Upgrade\" -H \"Upgrade: websocket\" -H \"Sec-WebSocket-Key: SGVsbG8sIHdvcmxkIQ==\" -H \"Sec-WebSocket-Version: 13\" -x ep.threatpulse.net:80 https://notification.symcwss.cloud/v1/notify";
        protected override string ArchiveName => "BnsConnections.txt";
        protected override string ViewName => "Bns Connections";
    }
}
