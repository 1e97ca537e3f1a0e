using System.Globalization;
using System.Reflection;
using Diag.Collect.Win.Api;
using Diag.Collect.Win.Api.Registry;
using Diag.Database.Models.Win;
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
    }
}
