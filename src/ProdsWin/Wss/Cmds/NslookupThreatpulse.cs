/*
 * Declares a process command that runs nslookup.exe for a fixed client host name and archives its
 * output as NsLookupThreatPulse.txt under its own view name.
 */
namespace Diag.Collect.Products.Win.Wss.Cmds
{
    public class NslookupThreatpulse : WssProcess
    {
        public override string NameSpace => new Diag.Lib.ObjectName().Namespace;
        protected override string InitialTitle => "Collecting Nslookup client.threatpulse.net output";
        protected override string AppName => "nslookup.exe";
        protected override string Args => "client.threatpulse.net";
        protected override string ArchiveName => "NsLookupThreatPulse.txt";
        protected override string ViewName => "NsLookup of ThreatPulse";
    }
}
