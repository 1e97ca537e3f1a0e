using System;
using System.IO;
using System.Linq;
using System.Threading;
using Diag.Archive;
using Diag.CmdLineCommands;
using Diag.Collect.Scripts;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using Diag.Lib;
using Diag.Script;
using Xunit;

namespace Diag.Tests
{
    public class ArchiveTextFilesTests
    {
        private sealed class TxtFiles : ArchiveAllTextFiles
        {
            protected override bool IsTextFile(string file) => Path.GetExtension(file) == ".txt";
            protected override SdArchiveFormat GetSdArchiveFormat(string file) => SdArchiveFormat.PlainText;
        }

        // The script walks its dir (sub-folders too) and writes each text file, and only those, into the scan's archive.
        [Fact]
        public void OnlyTheTextFilesOfTheDirAreArchived()
        {
            var dir = Path.Combine(Path.GetTempPath(), "DiagTests." + Guid.NewGuid().ToString("N"));
            var logs = Path.Combine(dir, "logs");
            Directory.CreateDirectory(Path.Combine(logs, "sub"));
            File.WriteAllText(Path.Combine(logs, "sub", "a.txt"), "hello");
            File.WriteAllBytes(Path.Combine(logs, "b.bin"), new byte[] { 0, 1, 2 });
            try
            {
                var fileDir = new Sdz3FileDir(Path.Combine(dir, "Temp"), SdOs.PlatformId.Linux);
                var sdz3 = Path.Combine(dir, "scan." + Sdz3File.Extension);
                using (var archive = new Sdz3File(sdz3, fileDir, false))
                {
                    archive.Open(Sdz3File.ModeType.Write);
                    archive.Write(new ArchiveText(VersionFile.Filename, "{\"Version\":\"1.2\"}"));
                    archive.Close();
                }

                var dbFilename = Path.Combine(dir, "scan." + DbConfig.Extension);
                var userData = new UserData(sdz3, new TempFolder(Path.Combine(dir, "Temp")), dir, CmdLineSdReboot.StateType.NotUsed);
                userData.PrivateTemp!.Create();
                userData.OpenArchiveForRead(SdFileType.ArchiveFiles);
                userData.DbConfig = new DbConfig(dbFilename, new DatabaseTests.LinuxSystem());
                userData.InitDbFileForRead();
                userData.EnableQueues();

                var cmd = new TxtFiles { Dir = logs, OsRedirection = OsRedirection.LogicalFileSystem };
                cmd.Run(new Config(1, new Total(), userData, null, CancellationToken.None, "en", new ConfigConcurrent()));
                userData.FlushQueues();

                using var reader = new Sdz3File(sdz3, fileDir, false);
                reader.Open(Sdz3File.ModeType.Read);
                var archived = reader.GetNames().Where(n => n.Contains(ArchiveFile.FileSystem)).ToList();
                Assert.EndsWith("/a.txt", Assert.Single(archived));
                Assert.Equal("hello", reader.Read(Sdz3File.CreateUri(archived[0].TrimStart('/'))));
            }
            finally
            {
                try { Directory.Delete(dir, true); } catch (IOException) { }
            }
        }
    }
}
