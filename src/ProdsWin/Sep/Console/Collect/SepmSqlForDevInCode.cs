/*
 * Pulls two console database tables over JDBC into cache records and registers a grid view for
 * each. OnExecute checks the connection, then runs the audit log collection and its view, then the
 * identity map collection and its view. Each collector catches and logs its own exceptions, so a
 * failure in one still lets the other run, and both views are still enqueued. The SQL column
 * order, the ItemArray indices used when reading rows, and the DbColumn lists must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using Diag.Collect.Cmds;
using Diag.Collect.Dbs;
using Diag.Collect.Ipc.Jdbc;
using Diag.Collect.Scripts;
using Diag.Database;
using Diag.Database.Models.Sep;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;
using Seltabex.Database;
using LogType = Diag.Database.Models.DalreLin.SdCmdLog.Enums.LogType;

namespace Diag.Collect.Products.Win.Sep.Console.Collect
{
    public class SepmSqlForDevInCode : Diag.Script.DbWriteCmd
    {
        
        public override string NameSpace => new ObjectName().Namespace;
        protected override string InitialTitle => "Collecting Endpoint Protection Console Sql Data";

        private const string Sqltext = "SQLTEXT";


        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                if (EpConsoleJdbcSettings.Current.IsDbConnection() == false)
                {
                    return CmdResult.ErrorNotEnoughInfo(
                        $"Unable to connect to Sepm Database.  JdbcSettingsDotNet: {EpConsoleJdbcSettings.Current.JdbcSettingsDotNet}");
                }

                // Each collection runs before its view is enqueued, and the views are enqueued
                // even when a query returned nothing or failed.
                CollectAuditLog();
                CreateAuditLogView();

                CollectIdentityMap();
                CreateIdentityMap();

                return CmdResult.Ok();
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

        private void CollectAuditLog()
        {
            try
            {
                DateTimeOffset monthagoTime = DateTimeOffset.Now.Subtract(new TimeSpan(30, 0, 0, 0));
                // The threshold is 30 days back from now in Unix milliseconds. If now is
                // 4,000,000,000,000 ms, the [monthago] placeholder becomes 3,997,408,000,000,
                // because 30 days is 2,592,000,000 ms.
                string auditLogSql = _auditLogSql.Replace("[monthago]", monthagoTime.ToUnixTimeMilliseconds().ToString());

                DbJdbc dbJdbc = new DbJdbc(EpConsoleJdbcSettings.Current.JdbcSettingsDotNet);
                DataTable dataTable = dbJdbc.ExecuteRows(auditLogSql);
                // Indices follow the SELECT order in _auditLogSql. Usn, TimeStamp and EventId are
                // parsed, so a null or non-numeric value throws and stops the loop, with earlier
                // rows already enqueued.
                foreach (DataRow dbRow in dataTable.Rows)
                {
                    SepConsoleDbServerPolicyLogCache sepConsoleDbServerPolicyLogCache = new SepConsoleDbServerPolicyLogCache
                    {
                        Usn = long.Parse(dbRow.ItemArray[0].ToString()),
                        DomainId= dbRow.ItemArray[1].ToString(), 
                        SiteId= dbRow.ItemArray[2].ToString(),
                        ServerId= dbRow.ItemArray[3].ToString(),
                        TimeStamp= long.Parse(dbRow.ItemArray[4].ToString()),
                        EventId= int.Parse(dbRow.ItemArray[5].ToString()),
                        ObjectId= dbRow.ItemArray[6].ToString(),
                        AdminId= dbRow.ItemArray[7].ToString(),
                        EventDesc= dbRow.ItemArray[8].ToString(),
                    };

                    // Date is derived from the millisecond TimeStamp, so a value of 0 becomes the
                    // Unix epoch at offset zero.
                    sepConsoleDbServerPolicyLogCache.Date =
                        DateTimeOffset.FromUnixTimeMilliseconds(sepConsoleDbServerPolicyLogCache.TimeStamp);

                    Enqueue(sepConsoleDbServerPolicyLogCache);
                }
            }
            catch (Exception ex)
            {
                // Failures here go to the log file as well as the database, while
                // CollectIdentityMap logs only to the database; neither rethrows.
                Diag.LogFile.Current.Write(ex);
                ex.LogDatabase(this, new ObjectName(), LogType.Error);
            }
        }

        private void CreateAuditLogView()
        {
            string path = @"Applications\Endpoint Protection\Console\Database\Stats\Audit Log";
            // The grid is built over the SepConsoleDbServerPolicyLog type with the columns from
            // _auditLogColumns, under the tree path above.
            DbRealmQuery dbRealmQuery = new DbRealmQuery(typeof(SepConsoleDbServerPolicyLog), _auditLogColumns);
            Enqueue(new ViewDbDataGrid(path, dbRealmQuery).AsSdView( SdCmdId));
        }

        /// <summary>
        /// Returns at most the 200 newest rows after the [monthago] threshold, which
        /// CollectAuditLog fills in before running; the placeholder text must match the Replace
        /// call exactly.
        /// </summary>
        private string _auditLogSql = @"SELECT TOP 200 
[USN]
,[DOMAIN_ID]
,[SITE_ID]
,[SERVER_ID]
,[TIME_STAMP]
,[EVENT_ID] 
,[OBJECT_ID]
,[ADMIN_ID]
,[EVENT_DESC]
FROM V_SERVER_POLICY_LOG WHERE TIME_STAMP > [monthago] ORDER BY TIME_STAMP DESC";


        // From Name column above.  use this to look up objects in audit logs so clearly see on object changes
        private string _identityMapSql = @"SELECT 
       [ID]
      ,[NAME]
      ,[TYPE]
      ,[DOMAIN_ID]
      ,[DELETED]
      ,[TIME_STAMP_CHANGED]
  FROM IDENTITY_MAP WHERE [TYPE] = 'SemSite'
   OR [TYPE] = 'SemServerList' 
   OR [TYPE] = 'SemServer' 
   OR [TYPE] = 'SemGroupPolicy' 
   OR [TYPE] = 'SemDomain' 
   OR [TYPE] = 'SemClientGroup' 
   OR [TYPE] = 'SemAdministrator' 
   OR [TYPE] = 'Location'";

        private void CollectIdentityMap()
        {
            try
            {
                DbJdbc dbJdbc = new DbJdbc(EpConsoleJdbcSettings.Current.JdbcSettingsDotNet);
                DataTable dataTable = dbJdbc.ExecuteRows(_identityMapSql);
                // Indices follow the SELECT order in _identityMapSql. Deleted and TimeStampChanged
                // are parsed, so a null or non-numeric value throws and ends the loop, while rows
                // already enqueued remain.
                foreach (DataRow dbRow in dataTable.Rows)
                {
                    SepConsoleDbIdentityMapCache sepConsoleDbIdentityMapCache = new SepConsoleDbIdentityMapCache
                    {
                        Id = dbRow.ItemArray[0].ToString(),
                        Name = dbRow.ItemArray[1].ToString(),
                        Type = dbRow.ItemArray[2].ToString(),
                        DomainId = dbRow.ItemArray[3].ToString(),
                        Deleted = int.Parse(dbRow.ItemArray[4].ToString()),
                        TimeStampChanged = long.Parse(dbRow.ItemArray[5].ToString()),
                    };

                    sepConsoleDbIdentityMapCache.DateChanged =
                        DateTimeOffset.FromUnixTimeMilliseconds(sepConsoleDbIdentityMapCache.TimeStampChanged);

                    Enqueue(sepConsoleDbIdentityMapCache);
                }
            }
            catch (Exception ex)
            {
                ex.LogDatabase(this, new ObjectName(), LogType.Error);
            }
        }

        private void CreateIdentityMap()
        {
            string path = @"Applications\Endpoint Protection\Console\Database\Identity Map";
            DbRealmQuery dbRealmQuery = new DbRealmQuery(typeof(SepConsoleDbIdentityMap), _identityMapColumns);
            Enqueue(new ViewDbDataGrid(path, dbRealmQuery).AsSdView(SdCmdId));
        }

        /// <summary>
        /// The first argument names the property on the stored record and the second is the column
        /// header; Date is the value derived during collection, not a database column.
        /// </summary>
        private static List<DbColumn> _auditLogColumns = new List<DbColumn>
        {
            new DbColumn( "Usn", "Usn"),
            new DbColumn( "DomainId", "Domain ID"),
            new DbColumn("SiteId", "Site ID"),
            new DbColumn("ServerId", "Server ID"),
            new DbColumn("TimeStamp", "Timestamp"),
            new DbColumn("Date", "Date"),
            new DbColumn("EventId", "Event ID"),
            new DbColumn( "ObjectId", "Object ID"),
            new DbColumn("AdminId", "Admin ID"),
            new DbColumn("EventDesc", "Event Desc"),
        };
        
        /// <summary>
        /// DateChanged is derived from TimeStampChanged during collection; the other entries map
        /// directly to the selected identity map columns.
        /// </summary>
        private static List<DbColumn> _identityMapColumns = new List<DbColumn>
        {
            new DbColumn( "Id", "Id"),
            new DbColumn( "Name", "Name"),
            new DbColumn("Type", "Type"),
            new DbColumn("DomainId", "Domain ID"),
            new DbColumn("Deleted", "Deleted"),
            new DbColumn("TimeStampChanged", "Timestamp Changed"),
            new DbColumn("DateChanged", "Date Changed"),
        };
    }
}
