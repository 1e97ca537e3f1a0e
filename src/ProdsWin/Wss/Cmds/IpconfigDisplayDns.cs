/*
 * Declares a WSS collection step that runs ipconfig /displaydns to capture the Windows DNS
 * resolver cache, archived as IpConfigDisplayDns.txt and shown under the IpConfig DisplayDns view.
 */
using Diag.Collect.LogProd;
using Diag.Lib;

namespace Diag.Collect.Products.Win.Wss.Cmds
{
    public class IpconfigDisplayDns : WssProcess
    {
        public override string NameSpace => new ObjectName().Namespace;

        protected override string InitialTitle => "Collecting Ipconfig DisplayDns output";
        protected override string AppName => "ipconfig.exe";
        protected override string Args => "/displaydns";
        protected override string ArchiveName => "IpConfigDisplayDns.txt";
        protected override string ViewName => "IpConfig DisplayDns";
    }
}
