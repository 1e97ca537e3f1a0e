/*
 * Declares a process command that runs wssad.exe with -s and archives its output as
 * WssadSettings.txt under the Settings view.
 */
namespace Diag.Collect.Products.Win.Wss.Cmds
{
    public class WssadSettings : WssProcess
    {
        public override string NameSpace => new Diag.Lib.ObjectName().Namespace;
        protected override string InitialTitle => "Collecting Wssad Settings";
        protected override string AppName => "wssad.exe";
        protected override string Args => "-s";
        protected override string ArchiveName => "WssadSettings.txt";
        protected override string ViewName => "Settings";
    }
}
