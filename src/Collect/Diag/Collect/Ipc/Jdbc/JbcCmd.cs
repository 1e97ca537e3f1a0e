/*
 * Runs SQL queries through RunStreaming. Each call writes the query into the shared JdbcSettings
 * and serializes those settings to JSON. It then passes one callback for the column list and one
 * for each row. ExecuteRows gathers everything into a typed DataTable. ExecuteRowsStreaming hands
 * the schema and raw string cells to the caller's callbacks without keeping rows, and
 * ExecuteScalar reads the first cell of ExecuteRows. Calls on one instance overwrite the same
 * settings object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using Diag.Collect.Ipc.ClientProcess;
using Diag.Lib;
using Newtonsoft.Json;

namespace Diag.Collect.Ipc.Jdbc
{
    /// <summary>
    /// This class is used to create Java instances for command line tools and other dotNet processes. 
    /// 
    /// The Java instances are wrapped here with a common interface to provide methods to pass arguments  and collections to Java.
    /// </summary>
    public sealed class JbcCmd : IpcCmdJava
    {
        public JbcCmd(JdbcSettingsDotNet jdbcSettingsDotNet) : base(jdbcSettingsDotNet)
        {
            // The settings object is kept by reference, so each query's writes to Operation and
            // Sql are visible to whoever supplied it.
            _JdbcSettingsDotNet = jdbcSettingsDotNet;
        }

        private readonly JdbcSettingsDotNet _JdbcSettingsDotNet;

        public DataTable ExecuteRows(string sql, CancellationToken token, int timeoutMs = 30000)
        {
            _JdbcSettingsDotNet.JdbcSettings.Operation = JdbcSettings.OperationType.Query;
            _JdbcSettingsDotNet.JdbcSettings.Sql = sql;
            var data = JsonConvert.SerializeObject(_JdbcSettingsDotNet.JdbcSettings);
            var jdt = new JdbcDataTable { Rows = new List<JdbcDataRow>() };
            try
            {
                var count = 0;
                // The data type sent is this class's name, JbcCmd.
                RunStreaming<JdbcDataTableColumn, JdbcDataRow>(data, GetType().Name,
                    delegate (List<JdbcDataTableColumn> columns) { jdt.Columns = columns;  },
                    delegate (JdbcDataRow row) { jdt.Rows.Add(row); count++; },
                    token, timeoutMs);
            }
            catch (TimeoutException tex)
            {
                LogFile.Current.Write(tex);
                // A timeout is reshaped into a JavaException wrapping an IpcClientJavaException,
                // so callers get the same type as for errors from the client. The original timeout
                // survives only in the exception text.
                var ex = new TimeoutException(".Net timed out", tex);
                LogFile.Current.Write(ex.ToString());
                throw new JavaException(new IpcClientJavaException { Message = ex.Message, Exception = ex.ToString() });//java exception
            }
            catch (JavaException je)
            {
                LogFile.Current.Write(je, "ExecuteRows caught exception");
                throw;
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex, "ExecuteRows caught exception");
                throw;
            }

            // Each cell is converted here to its column's type. A cell that is empty for a
            // non-string column, or that fails to convert, becomes DBNull.
            return jdt.CreateDataTable();
        }
        public void ExecuteRowsStreaming(string tableName, string sql, Action<DataTable> prepare_table, Action<List<object>> process_row, CancellationToken token, int timeoutMs = 30000)
        {
            _JdbcSettingsDotNet.JdbcSettings.Operation = JdbcSettings.OperationType.Query;
            _JdbcSettingsDotNet.JdbcSettings.Sql = sql;
            var data = JsonConvert.SerializeObject(_JdbcSettingsDotNet.JdbcSettings);
            RunStreaming<JdbcDataTableColumn, JdbcDataRow>(data, GetType().Name,
                delegate (List<JdbcDataTableColumn> columns)
                {
                    // An empty table gives prepare_table the column names and types. The table is
                    // cleared and disposed as soon as prepare_table returns, so prepare_table must
                    // copy what it needs rather than keep the table.
                    var dt = new JdbcDataTable { Columns = columns, Rows = new List<JdbcDataRow>() }.CreateDataTable();
                    if (dt != null)
                    {
                        dt.TableName = tableName;
                        prepare_table(dt);
                    }
                    dt?.Clear();
                    dt?.Dispose();
                },
                delegate (JdbcDataRow row)
                {
                    var new_row = new List<object>();
                    // Cells stay as the strings received, with no conversion to the column types
                    // given to prepare_table.
                    foreach (string field in row.Columns) new_row.Add(field);
                    process_row(new_row);
                },
                token, timeoutMs);
        }

        public object ExecuteScalar(string sql, CancellationToken token, int timeoutMs = 30000)
        {
            var data = ExecuteRows(sql, token, timeoutMs);
            if (data != null
                && data.Rows != null
                && data.Rows.Count != 0
                && data.Rows[0].ItemArray.Length != 0)
            {
                // The cell was already typed by CreateDataTable, so it goes through ToString and
                // ConvertColumn again. An Int32 cell 42 becomes "42" and then 42 again. DBNull
                // gives an empty string, and so DBNull for any non-string column.
                return JdbcDataRow.ConvertColumn(data.Rows[0].ItemArray[0].ToString(), data.Columns[0].DataType);
            }
            return null;
        }
    }
}
