/*
 * Collects SQL data from the Enforce database over a JDBC connection, and does nothing when there
 * is no valid connection. Two helper collectors run before the inherited SQL collection. The
 * monitor-channel helper builds a map from monitor id to a comma-joined list of channel names,
 * read from six channel tables. It then reads the server list, enqueues a view built from its
 * columns, and enqueues the rows after writing each monitor's channels into them.
 */
using Diag.Collect.Dbs;
using Diag.Collect.Ipc.Jdbc;
using Diag.Collect.Lib;
using Diag.Database.Models.Dlp;
using Diag.Collect.Products.Shared.Dlp.Enforce;
using Diag.Database;
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;
using Diag.Lib;
using Diag.Script;
using System;
using System.Data;
using System.Linq;

namespace Diag.Collect.Products.Win.Dlp.Enforce.Collect
{
    /// <summary>
    /// Entry command; the helpers get this instance so they can enqueue results and log against it.
    /// </summary>
    public class EnforceSql : Diag.Collect.Cmds.SqlDatabase
    {
        public override string NameSpace { get { return new ObjectName().Namespace; } }
        protected override string InitialTitle { get { return "Collecting Dlp Enforce Sql Data"; } }
        protected override JdbcSettingsDotNet JdbcSettingsDotNet { get { return EnforceJdbcSettings.Current.JdbcSettingsDotNet; } }

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                if (!EnforceJdbcSettings.Current.IsValidConnection)
                {
                    LogFile.Current.Write("NO ENFORCE CONNECTION");
                    return CmdResult.Ok();
                }


                // Both helpers run before base.OnExecute, on the same JDBC settings as the base
                // collection.
                new EnforceSqlPermissions(userData, message, this).Execute(JdbcSettingsDotNet);
                new EnforceSqlMonitorChannel(userData, message, this).Execute(JdbcSettingsDotNet);

                return base.OnExecute(userData, message);
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception ex)
            {
                ex.LogDatabase(this, new ObjectName(), LogType.Warning);
                return CmdResult.ErrorExceptionReported(ex.Message);
            }
        }
    }

    internal class EnforceSqlMonitorChannel
    {
        private UserData _userData;
        private Message _message;
        private EnforceSql _enforceSql;

        public EnforceSqlMonitorChannel(UserData userData, Message message, EnforceSql enforceSql)
        {
            _userData = userData;
            _message = message;
            _enforceSql = enforceSql;
        }

        /// <summary>
        /// Any failure in this method is logged as a warning and swallowed, so the caller still
        /// goes on to the base collection.
        /// </summary>
        internal void Execute(JdbcSettingsDotNet jdbcSettingsDotNet)
        {
            try
            {
                DbJdbc oracle = new DbJdbc(jdbcSettingsDotNet);

                // Keyed by monitor id; the value lists each channel whose table names that id.
                var channels = new System.Collections.Generic.Dictionary<int, string>();

                GetMonitorChannel(oracle, "Endpoint", "endpointchannel", channels);
                GetMonitorChannel(oracle, "PacketCapture", "PacketCaptureChannel", channels);
                GetMonitorChannel(oracle, "FileSystem", "FileSystemChannel", channels);
                GetMonitorChannel(oracle, "SMTPCopy", "SMTPCopyChannel", channels);
                GetMonitorChannel(oracle, "ICap", "ICapChannel", channels);
                GetMonitorChannel(oracle, "InlineSMTP", "InlineSMTPChannel", channels);

                DataTable dt = oracle.ExecuteRows(ServerListSql);
                StreamSql stream = new StreamSql() { DbType = typeof(DlpEnforceServer), ViewPath = @"Applications\Data Loss Prevention\Enforce\Database\Servers" };
                // The view takes only the column names; its rows are the records enqueued below,
                // after AddChannels has filled in the channels.
                _enforceSql.Enqueue(stream.CreateView(dt,  _enforceSql.SdCmdId));

                // Must run before the rows are enqueued, or the Channel column would still hold
                // its 'test' placeholder.
                AddChannels(dt, channels);
                dt.Enqueue(_enforceSql, typeof(DlpEnforceServer), true);
            }
            catch (Exception ex)
            {
                ex.LogDatabase(_enforceSql, new ObjectName(), LogType.Warning);
            }
        }

        /// <summary>
        /// Monitors with no channel entry keep the 'test' placeholder from ServerListSql.
        /// </summary>
        private void AddChannels(DataTable serverDt, System.Collections.Generic.Dictionary<int, string> channels)
        {
            var dtEnumerable = serverDt.AsEnumerable();
            foreach (int id in channels.Keys)
            {
                // MonitorId is read as decimal and compared with the int key, and ToList fixes the
                // matching rows before they are written to.
                foreach (DataRow row in dtEnumerable.Where(p => p.Field<decimal>("MonitorId") == id).ToList())
                {
                    try
                    {
                        // Index 5 is the Channel column, the sixth column selected by
                        // ServerListSql.
                        row[5] = channels[id];
                    }
                    catch (Exception ex)
                    {
                        // Each failing row is logged with its id and value, and the loop moves on
                        // to the next row.
                        string info = channels[id] == null ? $"channels.id {id}, value is NULL" : $"channels.id {id}, value:{channels[id]}, type: {channels[id].GetType().Name}";
                        ex.LogDatabase(_enforceSql, new ObjectName(), LogType.Warning, info);
                    }
                }
            }
        }

        /// <summary>
        /// tablename is placed straight into the SQL text; the callers in Execute pass only fixed
        /// table names.
        /// </summary>
        private void GetMonitorChannel(DbJdbc oracle, string channelname, string tablename, System.Collections.Generic.Dictionary<int, string> channels)
        {
            var channel = oracle.ExecuteRows($"select informationmonitorid from {tablename}");
            if (channel != null)
            {
                foreach (object row in channel.Rows)
                {
                    // Parsing the text works for any numeric column type, but a value that is not
                    // an integer string throws, which ends Execute in its catch.
                    var id = Int32.Parse(((DataRow)row)[0].ToString());
                    // For example, a monitor id found in endpointchannel and then in
                    // FileSystemChannel ends as "Endpoint, FileSystem", in call order.
                    if (channels.ContainsKey(id)) channels[id] += $", {channelname}";
                    else channels.Add(id, channelname);
                }
                // The result table is only needed for its ids, so it is cleared and disposed once
                // they are copied.
                channel.Clear();
                channel.Dispose();
            }
        }
        /// <summary>
        /// The inner join drops any monitor that has no matching statuses row, and isdeleted = 0
        /// keeps only monitors that are not deleted.
        /// </summary>
        private static readonly string ServerListSql = @"SELECT
                 im.informationmonitorid MonitorId,
                 im.monitorname MonitorName,
                 im.host Host,
                 im.port Port,
                 v.stringvalue Version,
                 'test' Channel
            FROM informationmonitor im
            INNER JOIN statuses v ON  im.informationmonitorid = v.observedentityid AND v.type = 16
            WHERE isdeleted = 0";
    }
}
