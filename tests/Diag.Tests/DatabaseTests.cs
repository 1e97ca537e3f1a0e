/*
 * Checks that rows queued through a scan's DbConfig reach the .realm file and read back. One test
 * fills the write queue to its batch size and reopens the file read-only, as the viewer does. The
 * other writes a single network-adapter row with an explicit flush. LinuxSystem supplies a fixed
 * platform and UTC time zone, so the scan side does not depend on the machine running the tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using Diag.CmdLineCommands;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Network;
using Diag.Lib;
using Realms;
using Xunit;
using static Diag.ProductName;

namespace Diag.Tests
{
    public class DatabaseTests
    {
        /// <summary>
        /// Internal so that other test classes can also build a DbConfig without the real machine's
        /// values; it returns null DbData.
        /// </summary>
        internal sealed class LinuxSystem : IDatabaseSystem
        {
            public DbData DbData => null;
            public SdOs.PlatformId PlatformId => SdOs.PlatformId.Linux;
            public string TimeZoneId => TimeZoneInfo.Utc.Id;
            public bool IsDaylightSavingTime => false;
            public TimeZoneInfo TimeZoneInfo => TimeZoneInfo.Utc;
        }

        // Written through the scan's DbConfig and its DbWriteQueue2 (which writes a batch once 4000 rows
        // wait), then read back the way the viewer opens a .realm file: a new read-only DbConfig.
        [Fact]
        public void RowsWrittenByTheScanQueueReadBackReadOnly()
        {
            var dir = Path.Combine(Path.GetTempPath(), "DiagTests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var dbFilename = Path.Combine(dir, "scan." + DbConfig.Extension);
            try
            {
                var writer = new DbConfig(dbFilename, new LinuxSystem());
                writer.Enqueue(new SdCmdCache { Id = "Diag.Script.Test", NameSpace = "Diag.Script", StatusStr = SdCmd.Enums.Status.Completed.ToString() });
                writer.Enqueue(new SdCmdLogCache { SdCmdId = "Diag.Script.Test", Type = SdCmdLog.Enums.LogType.Info.ToString(), Message = "started" });
                writer.Enqueue(new SdCmdLogCache { SdCmdId = "Other", Type = SdCmdLog.Enums.LogType.Error.ToString() });
                // 3 rows above plus 3997 here make 4000 queued rows, the batch size, so they are
                // written with no explicit FlushWriteQueue.
                for (var i = 0; i < 3997; i++)
                    writer.Enqueue(SdVarCache.Create(ProductShortName.DalreLin, "Var" + i, i, new ObjectName()));

                // The viewer's UserData gets no DbConfig; after the three calls below, the test
                // expects one that is read-only.
                var viewer = new UserData(dbFilename, new TempFolder(Path.Combine(dir, "Temp")), dir, CmdLineSdReboot.StateType.NotUsed);
                viewer.PrivateTemp!.Create();
                viewer.OpenArchiveForRead(SdFileType.Realm);
                viewer.InitDbFileForRead();
                Assert.True(viewer.DbConfig!.IsReadOnly);

                using var reader = viewer.DbConfig.GetDbReader();
                // Only SdVar rows are counted here, so the command row and the log rows do not add
                // to 3997.
                Assert.Equal(3997, reader.All<SdVar>().Count());
                // The loop queued Var42 when i was 42, and it reads back as the text "42".
                Assert.Equal("42", SdVar.Get(reader, ProductShortName.DalreLin, "Var42"));
                Assert.Equal("Diag.Script", reader.Find<SdCmd>("Diag.Script.Test")!.NameSpace);
                // Filtering on SdCmdId leaves out the "Other" error log, so exactly one log,
                // "started", remains.
                var logs = reader.All<SdCmdLog>().Filter("SdCmdId == $0", "Diag.Script.Test").ToList();
                Assert.Equal("started", Assert.Single(logs).Message);
            }
            finally
            {
                // An IOException during cleanup is ignored, so the delete cannot fail the test.
                try { Directory.Delete(dir, true); } catch (IOException) { }
            }
        }

        // A network adapter as the nic collector queues it, with its type as text and as number, reads
        // back with both.
        [Fact]
        public void NicRowKeepsItsTypeNumber()
        {
            ReportsTests.InTempDir(dir =>
            {
                var writer = new DbConfig(Path.Combine(dir, "scan." + DbConfig.Extension), new LinuxSystem());
                writer.Enqueue(new NetNicCache { Id = "{NIC}", Name = "Ethernet", Type = NetworkInterfaceType.Ethernet.ToString(), TypeI = (int)NetworkInterfaceType.Ethernet });
                // One row is far below the 4000-row batch, so it must be flushed before the read.
                writer.FlushWriteQueue(null);

                using var realm = writer.GetRealm();
                Assert.Equal((int)NetworkInterfaceType.Ethernet, realm.Find<NetNic>("{NIC}")!.TypeI);
            });
        }
    }
}
