/*
 * Declares a process command that runs tracert.exe and archives its output. The -d flag skips
 * resolving hop names, -w 500 waits 500 ms for each reply, and the target comes from
 * FromCloudStatus.
 */
using Diag.Script;

namespace Diag.Collect.Products.Win.Wss.Cmds
{
    public class VipTracert : WssProcess
    {
        public override string NameSpace => new Diag.Lib.ObjectName().Namespace;
        protected override string InitialTitle => "Collecting Wss VIP Tracert";
        protected override string AppName => "tracert.exe";
        protected override string Args => "-d -w 500 {0}";
        protected override string ArchiveName => "VipTracert.txt";
        protected override string ViewName => "Vip Tracert";
        protected override string OnArgs(UserData userData)
        {
            return FromCloudStatus(userData);
        }
    }
}
