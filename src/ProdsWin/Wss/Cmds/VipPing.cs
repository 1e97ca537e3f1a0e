/*
 * Declares a process command that runs ping.exe with four echo requests (-n 4) and archives the
 * output. OnArgs supplies the target from FromCloudStatus for the given user data.
 */
namespace Diag.Collect.Products.Win.Wss.Cmds
{
    public class VipPing : WssProcess
    {
        public override string NameSpace => new Diag.Lib.ObjectName().Namespace;
        protected override string InitialTitle => "Collecting Wss VIP Ping";
        protected override string AppName => "ping.exe";
        protected override string Args => "-n 4 {0}";
        protected override string ArchiveName => "WssVipPing.txt";
        protected override string ViewName => "Vip Ping";
        protected override string OnArgs(UserData userData)
        {
            return FromCloudStatus(userData);
        }
    }
}
