namespace Diag.Collect.Products.Win.Sep.Blade.Collect;

using static Diag.ProductName;
using Diag.Database.Models.DalreLin;
using Diag.Script;

/// <summary>
/// Only supplies a title and namespace; collection itself comes from DbWriteCmd.
/// </summary>
public class SepBladePolicies : DbWriteCmd
{
    protected override string InitialTitle => "Collecting Endpoint Agent Policy";
    
    public override string NameSpace => new Diag.Lib.ObjectName().Namespace;

    // Nothing to collect here: DbWriteCmd enqueues the Views the script gives after this returns.
    protected override CmdResult OnExecute(UserData userData, Message message) => CmdResult.Ok();
}
