/*
 * Base for commands that run a list of streaming SQL statements over a JDBC connection built from
 * settings each subclass supplies. For each StreamSql it first queues that statement's views, then
 * hands the statement to DbJdbc, which queues result rows back through this command. A failure in
 * one statement is logged with its SQL and counted, and the loop moves on; the result reports how
 * many statements completed and how many errored.
 */
using Diag.Collect.Ipc.Jdbc;
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;
using Diag.Lib;
using Diag.Script;

using System;
using System.Collections.Generic;

namespace Diag.Collect.Cmds
{
    public abstract class SqlDatabase : DbWriteCmd
    {
        abstract protected JdbcSettingsDotNet JdbcSettingsDotNet { get; }
        public List<Dbs.StreamSql> StreamSqls { get; set; } = new List<Dbs.StreamSql>();

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                // A null setting is thrown here so the outer handler logs it and returns an error
                // result without running any statement.
                if (JdbcSettingsDotNet == null) throw new ArgumentNullException(nameof(JdbcSettingsDotNet));
                var dbConnectorIpc = new Dbs.DbJdbc(JdbcSettingsDotNet);

                int ok = 0, errored = 0;
                foreach (var streamSql in StreamSqls)
                {
                    try
                    {
                        foreach(var view in streamSql.Views)
                            Enqueue(view.AsSdView(SdCmdId));

                        dbConnectorIpc.ExecuteRowsStreaming(this, streamSql);
                        ok++;
                    }
                    catch (Exception exception)
                    {
                        var sql = $"Sql: {streamSql.Sql}";
                        LogFile.Current.Write(exception, sql);
                        exception.LogDatabase(this, new ObjectName(), LogType.Error, sql);
                        errored++;
                    }
                }

                // The result is Ok even when some statements errored, e.g. "Ok: 2, Errored: 1".
                return CmdResult.Ok($"Sql statements that were Ok: {ok}, Errored: {errored}");
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception exception)
            {
                LogFile.Current.Write(exception);
                exception.LogDatabase(this, new ObjectName(), LogType.Error);
                return CmdResult.ErrorExceptionReported(exception.Message);
            }
        }

        override public Unique Unique => Unique.OnlyOneCmdWriteEach;

        protected SqlDatabase() { }
    }
}
