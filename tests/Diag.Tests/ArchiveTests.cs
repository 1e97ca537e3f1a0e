/*
 * Writes one text entry into a new .sdz3 package through Sdz3File in write mode, then reopens the
 * same file in read mode. It checks the entry's listed name and content, and that writing is
 * refused. All files live in a unique temp folder that is removed afterwards.
 */
using System;
using System.IO;
using Diag.Archive;
using Xunit;

namespace Diag.Tests
{
    public class ArchiveTests
    {
        // A scan writes its files into the .sdz3 package (each part LZ4-encoded); the viewer reads them back.
        [Fact]
        public void TextWrittenIntoTheArchiveReadsBack()
        {
            var dir = Path.Combine(Path.GetTempPath(), "DiagTests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                var fileDir = new Sdz3FileDir(Path.Combine(dir, "Temp"), SdOs.PlatformId.Linux);
                var file = Path.Combine(dir, "scan." + Sdz3File.Extension);
                using (var writer = new Sdz3File(file, fileDir, false))
                {
                    writer.Open(Sdz3File.ModeType.Write);
                    writer.Write(new ArchiveText("version.json", "{\"Version\":\"1.2\"}"));
                    writer.Close();
                }

                using var reader = new Sdz3File(file, fileDir, false);
                reader.Open(Sdz3File.ModeType.Read);
                // Names come back with a leading slash, so the entry added as "version.json" is
                // listed as "/version.json".
                Assert.Equal("/version.json", Assert.Single(reader.GetNames()));
                Assert.Equal("{\"Version\":\"1.2\"}", reader.Read(Sdz3File.CreateUri("version.json")));
                Assert.Throws<InvalidOperationException>(() => reader.Write(new ArchiveText("x.txt", "x")));
            }
            finally
            {
                // An IOException during cleanup is swallowed, so a file still held open cannot
                // fail the test.
                try { Directory.Delete(dir, true); } catch (IOException) { }
            }
        }
    }
}
