/*
 * Gathers console SQL data through the SqlDatabase base command, pointed at the console database
 * by overriding JdbcSettingsDotNet. OnExecute first confirms that a database connection is
 * possible and, if it is not, returns a not-enough-info error that includes the settings.
 * Otherwise the base OnExecute does the work, and cancellation and other exceptions become
 * canceled or error results.
 */
using System;
using Diag.Collect.Cmds;
using Diag.Collect.Dbs;
using Diag.Collect.Ipc.Jdbc;
using Diag.Collect.Scripts;
using Diag.Lib;
using Diag.Script;
using LogType = Diag.Database.Models.DalreLin.SdCmdLog.Enums.LogType;

namespace Diag.Collect.Products.Win.Sep.Console.Collect
{
    public class SepmSql : Cmds.SqlDatabase
    {
        public override string NameSpace => new ObjectName().Namespace;
        protected override string InitialTitle => "Collecting Endpoint Protection Console Sql Data";
        protected override JdbcSettingsDotNet JdbcSettingsDotNet => EpConsoleJdbcSettings.Current.JdbcSettingsDotNet;

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                if (EpConsoleJdbcSettings.Current.IsDbConnection() == false)
                {
                    return CmdResult.ErrorNotEnoughInfo(
                        $"Unable to connect to Sepm Database.  JdbcSettingsDotNet: {JdbcSettingsDotNet}");

                }
                return base.OnExecute(userData, message);
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception ex)
            {
                ex.LogDatabase(this, new ObjectName(), LogType.Error);
                return CmdResult.ErrorExceptionReported(ex.Message);
            }
        }
    }
}
