/*
 * Runs SQL through a JDBC command wrapper and either returns a whole DataTable or streams results
 * into typed cache objects. In streaming mode the wrapper first reports the column layout, from
 * which each column is matched to a property of the type built by DbType's static Create method.
 * It then reports each row, which becomes a new object queued on the calling command. The command
 * timeout comes from DbTimeout and is cached in a static field shared by every DbJdbc instance.
 */
using Diag.Collect.Ipc.Jdbc;
using Diag.Collect.Lib;
using Diag.Database;
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;
using Diag.Lib;
using Diag.Script;

using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Threading;

namespace Diag.Collect.Dbs
{
    public class DbJdbc : DbTimeout, IExecuteRows
    {
        private readonly JbcCmd _JbcCmd;
        /// <summary>
        /// Passed to every JDBC call; set it before executing to allow cancellation.
        /// </summary>
        public CancellationToken Token { get; set; }

        /// <summary>
        /// Default timeout of 6 minutes
        /// </summary>
        override protected int Default => 360000;

        override protected int ConvertCommandLine => 1000;

        /// <summary>
        /// Redirects the base's cached timeout to the static field, so the value computed on first
        /// use is kept for all instances.
        /// </summary>
        override protected int? SavedCommandTimeout { get => _SavedCommandTimeout; set => _SavedCommandTimeout = value; }

        /// <summary>
        /// Jdbc connector using jdbc settings
        /// </summary>
        public DbJdbc(string connectorJarPath, string javaPath, JdbcSettings jdbcSettings)
            : this(connectorJarPath, javaPath, null, jdbcSettings)
        { }

        public DbJdbc(JdbcSettingsDotNet jdbcSettingsDotNet)
        {
            _JbcCmd = new JbcCmd(jdbcSettingsDotNet);
        }

        /// <summary>
        /// Wraps the jar path, Java path, dOptions and connection settings into one settings object
        /// for the wrapper; the three-argument constructor passes null for dOptions.
        /// </summary>
        public DbJdbc(string connectorJarPath, string javaPath, List<string> dOptions, JdbcSettings jdbcSettings)
        {
            var jdbcSettingsDotNet = new JdbcSettingsDotNet()
            {
                Jars = connectorJarPath,
                Java = javaPath,
                DOptions = dOptions,
                JdbcSettings = jdbcSettings
            };

            _JbcCmd = new JbcCmd(jdbcSettingsDotNet);
        }

        /// <summary>
        /// Any failure is written to the log file and sent as telemetry with the SQL, then rethrown
        /// so the caller still sees it.
        /// </summary>
        public DataTable ExecuteRows(string sql)
        {
            try
            {
                return _JbcCmd.ExecuteRows(sql, Token, CommandTimeout);
            }
            catch (Exception exception)
            {
                LogFile.Current.Write(exception, sql);
                exception.SendTelemetry(new ObjectName().FullName, sql);
                throw;
            }
        }

        /// <summary>
        /// Exclusion list. Prevents selected errors from being sent to Alvovio
        /// </summary>
        private static List<string> _exceptionsNotSent = new List<string>
        {
            "System.TimeoutException",
            "The user does not have permission to perform this action"
        };

        /// <summary>
        /// Returns false when the exception's message contains any listed entry, so entries match
        /// message text rather than the exception's type.
        /// </summary>
        private bool IsSentToAlvovio(Exception exception)
        {
            foreach (var exceptionNotSent in _exceptionsNotSent)
                if (exception.Message.Contains(exceptionNotSent)) return false;

            return true;
        }

        private static int? _SavedCommandTimeout = null;

        public void ExecuteRowsStreaming(ISdCmdLogInfo sdCmdLogInfo, StreamSql streamSql)
        {
            PropertyInfo[] propertyInfos;
            MethodInfo createMi;

            try
            {
                // Get the Create static method, eg, SdPipe.Create
                createMi = streamSql.DbType.GetMethodInfoForCreate();
                // Filled by the column callback and read by the row callback, so the wrapper must
                // report columns before any row.
                propertyInfos = null;
                _JbcCmd.ExecuteRowsStreaming($"Streaming.{streamSql.DbType.Name}", streamSql.Sql, (DataTable dt)  =>
                {
                    // From the list of columns in the SQL query, find the matching property infos
                    var pis = new List<PropertyInfo>();
                    var pi = createMi.ReturnType.GetProperties().ToList();
                    var propertyNames = new List<string>();
                    foreach (DataColumn dataColumn in dt.Columns)
                    {
                        var propertyInfo = dataColumn.FindPropertyInfo(pi);
                        // One slot per column, null where no property matches, so a row value's
                        // position indexes the right property.
                        pis.Add(propertyInfo);
                        if (propertyInfo != null) propertyNames.Add(propertyInfo.Name);
                    }
                    propertyInfos = pis.ToArray();

                    // When a view path is set, a view listing only the matched property names is
                    // queued ahead of the rows.
                    if (!streamSql.ViewPath.IsNullOrEmpty())
                    {
                        var sqlView = streamSql.CreateView(propertyNames, sdCmdLogInfo.SdCmdId);
                        sdCmdLogInfo.Enqueue(sqlView);
                    }
                }, (List<object> row) =>
                {
                    // Create is invoked without arguments for each row; a result that is not an
                    // IRealmObjectCache is dropped.
                    if (createMi.Invoke(null, null) is IRealmObjectCache
                        obj)
                    {
                        // Populate the values from the propertyInfos
                        var column = 0;

                        foreach (var columnValue in row)
                        {
                            var propertyInfo = propertyInfos[column++];
                            if (propertyInfo == null) continue;
                            // Unmatched columns and null or DBNull values leave the property at
                            // whatever Create set.
                            if (columnValue == null || columnValue is DBNull) continue;

                            try
                            {
                                // Every value goes through its string form before conversion to
                                // the property type; a failing column is logged and skipped, and
                                // the object is still queued.
                                var value = JdbcDataRow.ConvertColumn(columnValue.ToString(), propertyInfo.PropertyType);
                                propertyInfo.SetValue(obj, value);
                            }
                            catch (Exception exception)
                            {
                                var sql = $"objType: {columnValue.GetType()}, objValue: {columnValue}";
                                LogFile.Current.Write(exception, sql);
                                exception.SendTelemetry(new ObjectName().FullName, sql);
                            }
                        }

                        sdCmdLogInfo.Enqueue(obj);
                    }
                }, Token, 30000);
            }
            catch (Exception exception)
            {
                // Errors from the whole stream are logged to the file and to the command's
                // database log but not rethrown, so the caller returns normally.
                var message = $"Error: {exception.Message}, DbType: {streamSql.DbType}, Sql: {streamSql.Sql}";
                LogFile.Current.Write(exception, message);
                exception.LogDatabase(sdCmdLogInfo, new ObjectName(), LogType.Error, message);
            }
        }
    }
}
