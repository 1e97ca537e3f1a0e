using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Diag.Archive;
using Diag.Collect.Win.Api;
using Diag.Collect.Win.Api.Registry;
using Diag.Database;
using Diag.Database.Models.Network;
using Diag.Database.Models.Win;
using Diag.Document;
using Diag.Script;
using Microsoft.Win32;
using Xunit;

namespace Diag.Tests
{
    // The Windows collectors' conversions that do not need Windows; CollectWin's internals are reached by reflection.
    public class WinCollectorTests
    {
        // Registry paths are opened by their hive name; on a machine set to Turkish the hive name must
        // still be recognised (lowering "I" there gives a dotless i).
        [Fact]
        public void HiveNameIsRecognisedUnderATurkishCulture()
        {
            var toHive = typeof(RegKey).Assembly.GetType("Diag.Collect.Win.Api.Registry.RegKeyHive")!
                .GetMethod("ToHive", BindingFlags.NonPublic | BindingFlags.Static)!;
            var culture = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("tr-TR");
                Assert.Equal(RegistryHive.LocalMachine, toHive.Invoke(null, new object[] { "HKEY_LOCAL_MACHINE" }));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        // The .NET collector stores the major version as a number; on a machine whose culture reads
        // the dot as a group separator, 4.8 must still be stored as 4.8, not 48.
        [Fact]
        public void DotNetMajorVersionIsReadWithTheDotAsDecimalPoint()
        {
            var setMajor = typeof(OsDotNet).GetMethod("SetDotNetMajorVersion", BindingFlags.NonPublic | BindingFlags.Instance)!;
            var dotNet = new WinDotNetCache { Type = "Microsoft.Net.Framework", Version = "4.8.04084" };
            var culture = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                setMajor.Invoke(new OsDotNet(), new object[] { dotNet });
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            Assert.Equal("4.8", dotNet.MajorVersion);
            Assert.Equal(4.8f, dotNet.MajorVersionAsFloat);
        }

        // Records read through EventLogReader carry the event level; level 2 is Error, and the event
        // log view lists the rows whose EventType is "Error".
        [Fact]
        public void EventOfLevelErrorIsStoredAsError()
        {
            var toType = typeof(RegKey).Assembly.GetType("Diag.Collect.Win.Api.Logging.ToRealmObject2")!
                .GetMethod("GetEventFromEventTypeId", BindingFlags.NonPublic | BindingFlags.Static)!;
            Assert.Equal("Error", toType.Invoke(null, new object[] { 2, null! }));
        }

        // The IP configuration document, run as a scan runs it, lists the machine's primary DNS suffix,
        // which is its domain name (as ipconfig /all shows it), not the DHCP scope name.
        [Fact]
        public void NicDocumentShowsTheDomainNameAsThePrimaryDnsSuffix()
        {
            ReportsTests.InTempDir(dir =>
            {
                var userData = ReportsTests.CreateScan(dir);
                userData.DbConfig!.Enqueue(new NetNicGlobalCache { HostName = "pc1", DomainName = "corp.example", DhcpScopeName = "scope1" });
                userData.FlushQueues(null);
                userData.EnableQueues(Sdz3File.ModeType.Write);
                var run = new RunDbWrites2();
                run.Init(new Config(run.Id, new Total(), userData, null!, CancellationToken.None, "en", new ConfigConcurrent(1, 1, 1)));
                run.Enqueue(new NicDoc());
                run.Run(true);
                userData.FlushQueues(null);
                var viewer = ReportsTests.Save(userData, dir);
                var doc = SdDoc.LoadFromArchive(viewer.ArchiveReader, "Documents/DalreLin/Nic.xaml", viewer.Version);
                var row = doc.Find<Table>(Display.All).First().TableRows.Select(r => r.Items.OfType<Text>().Select(t => t.RawText).ToArray())
                    .Single(r => r[0] == "Primary Dns Suffix");
                Assert.Equal("corp.example", row[1]);
            });
        }
    }
}
