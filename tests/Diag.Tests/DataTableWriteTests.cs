/*
 * Builds a DataTable shaped like Oracle query output and runs a small DbWriteCmd that queues its
 * rows as DlpEnforceServer objects. It then opens the scan database and checks the row count and
 * one converted row. The command's Run, given a fresh Config, drives OnExecute, and the realm is
 * read only after Run returns.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using Diag.CmdLineCommands;
using Diag.Collect.Dbs;
using Diag.Database;
using Diag.Database.Models.Dlp;
using Diag.Lib;
using Diag.Script;
using Xunit;

namespace Diag.Tests
{
    public class DataTableWriteTests
    {
        private sealed class ServersFromTable : DbWriteCmd
        {
            /// <summary>
            /// The test sets this before Run; the null! only quiets nullable analysis.
            /// </summary>
            public DataTable Table = null!;
            public override string NameSpace => "Diag.Tests";
            protected override CmdResult OnExecute(UserData userData, Message message)
            {
                Table.Enqueue(this, typeof(DlpEnforceServer), true);
                return CmdResult.Ok();
            }
        }

        // A table as DbJdbc.ExecuteRows gives it (Oracle numbers as decimal) is queued by a running
        // command as DlpEnforceServer rows; 3998 rows plus the command's SdCmd and log rows fill the
        // queue's 4000-item batch, so they are in the file when it is read back.
        [Fact]
        public void TableRowsAreWrittenAsModelObjects()
        {
            var dir = Path.Combine(Path.GetTempPath(), "DiagTests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var dbFilename = Path.Combine(dir, "scan." + DbConfig.Extension);
            try
            {
                var dbConfig = new DbConfig(dbFilename, new DatabaseTests.LinuxSystem());
                var userData = new UserData(dbFilename, new TempFolder(Path.Combine(dir, "Temp")), dir, CmdLineSdReboot.StateType.NotUsed) { DbConfig = dbConfig };
                var dt = new DataTable();
                dt.Columns.Add("MonitorId", typeof(decimal));
                dt.Columns.Add("MonitorName", typeof(string));
                dt.Columns.Add("Port", typeof(decimal));
                dt.Columns.Add("Channel", typeof(string));
                for (var i = 0; i < 3998; i++)
                    dt.Rows.Add((decimal)i, "Monitor" + i, 8000m + i, "Endpoint, FileSystem");

                // This Config uses ConfigConcurrent with default arguments. The realm is opened
                // straight after Run, with no explicit flush call in between.
                new ServersFromTable { Table = dt }.Run(new Config(1, new Total(), userData, null!, CancellationToken.None, null!, new ConfigConcurrent()));

                using var realm = dbConfig.GetRealm();
                var servers = realm.All<DlpEnforceServer>().ToList();
                Assert.Equal(3998, servers.Count);
                var server = servers.Single(s => s.MonitorId == 42);
                // Row 42 traces as MonitorId 42m and Port 8000m + 42 = 8042m, which the model
                // reads back as 8042.
                Assert.Equal(("Monitor42", 8042, "Endpoint, FileSystem"), (server.MonitorName, server.Port, server.Channel));
            }
            finally
            {
                // As in the other tests, a failed delete is ignored rather than failing the run.
                try { Directory.Delete(dir, true); } catch (IOException) { }
            }
        }
    }
}
