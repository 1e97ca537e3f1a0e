/*
 * Database write command that queues a single view: the "Registry Explorer\All" registry explorer
 * view, tagged with this command's id. It then reports success.
 */
using System.Data.SqlTypes;
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;
using Diag.Database.Models.Win;
using Diag.Lib;
using Diag.Script;
using Diag.Collect.Scripts;
using Diag.Collect.Script;
using Diag.Collect.Win.Api.Registry;
using Diag.Database;
using static Diag.Database.Models.DalreLin.SdCmdLog;

namespace Diag.Collect.Win.Scripts
{
    public sealed class CommonWinViews : DbWriteCmd
    {
        public override string NameSpace => new ObjectName().Namespace;

        protected override string InitialTitle => "Creating Windows Views";

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            // The view is converted with AsSdView using this command's id, so the stored view is
            // linked to the command that created it.
            Enqueue(new ViewRegExplorer(@"Registry Explorer\All", null).AsSdView(SdCmdId), message);

            return CmdResult.Ok();
        }
    }
}
