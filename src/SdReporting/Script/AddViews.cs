/*
 * A database-writing command whose execution reports success. Because Unique is Namespace, its
 * command id is built from its namespace, with its name and product short name appended when they
 * are set.
 */
using Diag.Database;
using static Diag.ProductName;
using Diag.Reports;
using static Diag.Lib.ExtensionMethods;

namespace Diag.Script
{
    public class AddViews : DbWriteCmd
    {
        public override string NameSpace => new Lib.ObjectName().Namespace;
        public override Unique Unique => Unique.Namespace;

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                return CmdResult.Ok();
            }
            catch (System.Exception e)
            {
                e.LogDatabase(this, new Lib.ObjectName());
                return CmdResult.ErrorExceptionReported(e.Message);
            }
        }
    }
}
