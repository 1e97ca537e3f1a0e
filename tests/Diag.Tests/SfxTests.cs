extern alias Sfx;
using System.IO;
using Xunit;
using Sfx::Diag.Sfx;

namespace Diag.Tests
{
    public class SfxTests
    {
        [Fact]
        public void BundledPayloadExtractsIntoValleVanUnderBaseDir()
        {
            var baseDir = Directory.CreateTempSubdirectory().FullName;
            Sfx::Diag.ValleVanProperties.Current.BaseDir = baseDir;
            var extract = new SfxExtract(new Sfx::Diag.CmdLine(new string[0]), null);

            Assert.Equal(SfxExit.Code.Ok, extract.Sfx().ExitCode);
            Assert.StartsWith(Path.Combine(baseDir, Extract.ValleVan), extract.SfxDir);
            Assert.True(File.Exists(Path.Combine(extract.SfxDir, "SdReporting.dll")));
            Assert.True(File.Exists(Path.Combine(extract.SfxDir, "TorvaTor.dll")));
            Assert.True(File.Exists(Path.Combine(extract.SfxDir, "TorvaTor.runtimeconfig.json")));
            Assert.True(File.Exists(Path.Combine(extract.SfxDir, "TorvaTorSfx.exe")));
            Directory.Delete(baseDir, true);
        }
    }
}
