/*
 * Database write command that queues an archive-groups view listing the files archived under the
 * Wss.TraceSession group, placed under Files\Product Logging beneath the path mapped to
 * Wss.View.BaseView.
 */
using System.Collections.Generic;
using Diag.Database.Models.DalreLin;
using Diag.Script;
using Diag.Database;
using Diag.Lib;

namespace Diag.Collect.Products.Win.Wss
{
    public class CreateWssTraceView : DbWriteCmd
    {
        public override string NameSpace => new ObjectName().Namespace;

        protected override string InitialTitle => "Create Trace Session View for WSS";

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                // With the Web Security mapping from MapIdsWssWebSecurity this gives
                // Applications\Web Security\Other Data\Files\Product Logging.
                string path = System.IO.Path.Combine(userData.SdMaps.Find(Names.WssViewBase), "Files\\Product Logging");
                SdViewCache baseView = new ViewArchiveGroups
                {
                    Groups = new List<string>{Names.WssTraceSession},
                    ViewType = SdViewType.ArchiveGroups,
                    Path = path
                }.AsSdView();
                Enqueue(baseView);
                return CmdResult.Ok();
            }
            catch(System.Exception ex)
            {
                // Failures are logged to the database and returned as an already-reported error
                // instead of being rethrown.
                ex.LogDatabase(this, new ObjectName(), SdCmdLog.Enums.LogType.Collect, string.Empty);
                return CmdResult.ErrorExceptionReported(ex.Message);
            }
        }
    }
}
