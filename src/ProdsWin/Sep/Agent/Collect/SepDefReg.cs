/*
 * Defines a command whose execution only returns an Ok result, wrapped in the same handling as the
 * other commands here: cancellation maps to Canceled, and any other exception is logged to the
 * database and reported as an error carrying its message.
 */
using System;
using Diag.Database.Models;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect
{
    /// <summary>
    /// Always reports success; nothing is collected from the registry in this command.
    /// </summary>
    public class SepDefReg : DbWriteCmd
    {
        public override string NameSpace => new ObjectName().Namespace;

        protected override string InitialTitle
        {
            get { return "Collecting SEP Agent Definitions from the Registry"; }
        }

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception ex)
            {
                ex.LogDatabase(this);
                return CmdResult.ErrorExceptionReported(ex.Message);
            }
        }
    }
}
