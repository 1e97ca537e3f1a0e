/*
 * Runs sp_who2 against the endpoint protection console database, adds to each session row the
 * input buffer that DBCC INPUTBUFFER reports for its SPID, then queues one cache record per row
 * and afterwards a grid view over that data. OnExecute checks the database connection first, then
 * calls CollectWho2Query before CreateWho2QueryView. Failures while collecting, or while reading
 * one session's buffer, are logged and swallowed, so the view is still queued even when no rows
 * were written.
 */
using Diag.Collect.Dbs;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Sep;
using Diag.Lib;
using Diag.Script;
using Seltabex.Database;
using System;
using System.Collections.Generic;
using static System.ExtensionMethods;
using static Diag.Database.Models.DalreLin.SdCmdLog;
using System.Data;
using static Diag.Lib.ExtensionMethods;
using LogType = Diag.Database.Models.DalreLin.SdCmdLog.Enums.LogType;

namespace Diag.Collect.Products.Win.Sep.Console.Collect
{
    public class Who2Query : DbWriteCmd
    {

        /// <summary>
        /// Name of the extra column added to the sp_who2 result; SetSqlText writes the formatted
        /// input buffer into it, and it is read back at index 13.
        /// </summary>
        private const string Sqltext = "SQLTEXT";

        /// <summary>
        /// Column names for the grid view, matching the properties set on the cache record; each
        /// becomes a DbColumn whose caption comes from PascalCaseToWords.
        /// </summary>
        private static List<string> _who2QueryColumns = new List<string>
        {
            "SpId", "Status", "Login", "Hostname", "BlkBy", "DbName", "Command", "CpuTime", "DiskIO", "LastBatch", "ProgramName", "SpId1", "RequestId", "Sql"
        };

        public override string NameSpace => new ObjectName().Namespace;

        protected override string InitialTitle => "Collecting Endpoint Protection Console Sql Data";

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                // Without a reachable database nothing can be collected, so the command ends with
                // a not-enough-info result that shows the settings string.
                if (!EpConsoleJdbcSettings.Current.IsDbConnection())
                {
                    return CmdResult.ErrorNotEnoughInfo(
                        $"Unable to connect to Sepm Database.  {nameof(EpConsoleJdbcSettings.Current.JdbcSettingsDotNet)}: {EpConsoleJdbcSettings.Current.JdbcSettingsDotNet}", false);
                }



                // Rows are queued before the view that displays them.
                CollectWho2Query();
                CreateWho2QueryView();

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                // Cancellation is returned as a canceled result, not as an error.
                return CmdResult.Canceled();
            }
            catch (Exception e)
            {
                e.LogDatabase(this, new ObjectName(), LogType.Collect);
                return CmdResult.ErrorExceptionReported(e.Message, false);
            }

        }

        private void CollectWho2Query()
        {
            try
            {
                // One connection object serves sp_who2 and every per-session DBCC call.
                var dbJdbc = new DbJdbc(EpConsoleJdbcSettings.Current.JdbcSettingsDotNet);

                var dt = dbJdbc.ExecuteRows("exec sp_who2");
                // The column must exist before the row loop, because SetSqlText assigns
                // dr[Sqltext] by name.
                dt.Columns.Add(Sqltext);
                // The count includes the column just added; below 13 the result is treated as
                // unusable and nothing is queued.
                if (dt.Columns.Count < 13)
                {
                    return;
                }

                // Every row gets its SQL text in a separate pass before any record is built.
                foreach (DataRow dr in dt.Rows)
                {
                    SetSqlText(dbJdbc, dr);
                }

                foreach (DataRow dr in dt.Rows)
                {
                    // Values are read by position, not by name, so they follow sp_who2's column
                    // order; index 11 is its second SPID column, and index 13 is the added column,
                    // empty for rows SetSqlText skipped.
                    var epConsoleDbStatWho2 = new SepConsoleDbStatWho2QueryCache()
                    {
                        SpId = dr.ItemArray[0].ToString(),
                        Status = dr.ItemArray[1].ToString(),
                        Login = dr.ItemArray[2].ToString(),
                        Hostname = dr.ItemArray[3].ToString(),
                        BlkBy = dr.ItemArray[4].ToString(),
                        DbName = dr.ItemArray[5].ToString(),
                        Command = dr.ItemArray[6].ToString(),
                        CpuTime = dr.ItemArray[7].ToString(),
                        DiskIO = dr.ItemArray[8].ToString(),
                        LastBatch = dr.ItemArray[9].ToString(),
                        ProgramName = dr.ItemArray[10].ToString(),
                        SpId1 = dr.ItemArray[11].ToString(),
                        RequestId = dr.ItemArray[12].ToString(),
                        Sql = dr.ItemArray[13].ToString()
                    };
                    Enqueue(epConsoleDbStatWho2);
                }
            }
            catch (Exception e)
            {
                // Any failure, even midway through the rows, is logged and not rethrown, so rows
                // already queued stay queued and OnExecute still creates the view.
                LogFile.Current.Write(e);
                e.LogDatabase(this, new ObjectName(), LogType.Collect);
            }

        }

        private void SetSqlText(DbJdbc dbJdbc, DataRow dr)
        {
            try
            {
                {
                    // A SPID that does not parse as an integer after trimming leaves the row's SQL
                    // text unset.
                    if (!int.TryParse(dr["SPID"].ToString().Trim(), out var spId))
                    {
                        return;
                    }

                    // Only the parsed integer is placed in the command text.
                    var dt = dbJdbc.ExecuteRows($"DBCC INPUTBUFFER({spId})");
                    if (dt.Rows.Count == 0)
                    {
                        return;
                    }

                    // Only the first result row is used; each column becomes name:value followed
                    // by " || ", e.g. "EventType:Language Event || Parameters:0 ||
                    // EventInfo:select 1 || ".
                    var first = dt.Rows[0];
                    var sb = new System.Text.StringBuilder();
                    var i = 0;
                    foreach (DataColumn dc in dt.Columns)
                    {
                        sb.AppendFormat("{0}:{1} || ", dc.ColumnName, first.ItemArray[i++]);
                    }
                    dr[Sqltext] = sb;
                }
            }
            catch (Exception e)
            {
                // Errors are logged under the Parse type and swallowed, so one failing session
                // does not stop the others.
                LogFile.Current.Write(e);
                e.LogDatabase(this, new ObjectName(), LogType.Parse);
            }
        }

        private void CreateWho2QueryView()
        {
            var path = @"Applications\Endpoint Protection\Console\Database\Stats\Who2Query";
            var dbColumns = new List<DbColumn>();
            foreach (var column in _who2QueryColumns)
            {
                dbColumns.Add(new DbColumn(column, column.PascalCaseToWords(), true));
            }

            // The grid reads the SepConsoleDbStatWho2Query model with the listed columns, and
            // AsSdView ties it to this command's SdCmdId.
            var query = new DbRealmQuery(typeof(SepConsoleDbStatWho2Query), dbColumns);
            var sdView = new ViewDbDataGrid(path, query).AsSdView(SdCmdId);
            Enqueue(sdView);

        }



    }
}
