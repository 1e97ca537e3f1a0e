using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using Diag.Lib;
using Xunit;

namespace Diag.Tests
{
    // The viewer's log parsers (SdSharedUi, loaded as PagesTests loads it).
    public class LogViewerTests
    {
        // A security log record names its remote host before its local one; the viewer's grid shows
        // each IPv4 address in its own column, as it does the ports.
        [Fact]
        public void SecurityLogShowsRemoteAndLocalHostInTheirOwnColumns()
        {
            // Header: log type 1 (security), one record, padded to 72 bytes.
            var header = "1\t0\t0\t1\t0\t".PadRight(72, ' ');
            // Record: length, time, event, severity, remote host 10.0.0.1, local host 192.168.1.2,
            // protocol, sid, direction, begin, end, occurrences, binary length; then the dynamic header.
            var fields = "01D9000000000000\tCE\t0\t0100000A\t0201A8C0\t2\t0\t1\t01D9000000000000\t01D9000000000000\t1\t2\t\t\tapp.exe\tXY";
            var record = "0000\t" + fields;
            record = record.Length.ToString("X4") + record.Substring(4);
            var bytes = Encoding.ASCII.GetBytes(header + record);

            var syLog = PagesTests.SdSharedUi.GetType("Diag.Ui.CustomControls.Parser.SepAgent.SyLog", true)!;
            dynamic log = syLog.GetMethod("Create")!.Invoke(null, new object[] { Diag.Script.SepAgentLog.LogType.SecurityLog, "Security", ProductName.ProductShortName.SepAgent })!;
            log.Init(bytes);
            Assert.True((bool)log.IsValid);
            log.UpdateDataTable();

            DataRow row = ((DataTable)log.DataTable).Rows.Cast<DataRow>().Single();
            Assert.Equal(("10.0.0.1", "192.168.1.2"), ((string)row["RemoteHost"], (string)row["LocalHost"]));
        }

        // An EAP log value from a Mac holds its message at byte 67; a two-byte (Unicode) message has
        // a zero right after its first character, and is decoded as Unicode.
        [Fact]
        public void MacEapLogMessageInUnicodeIsDecodedAsUnicode()
        {
            var value = new byte[67].Concat(Encoding.Unicode.GetBytes("Connected to network\0")).Concat(new byte[24]).ToArray();

            var parser = Activator.CreateInstance(PagesTests.SdSharedUi.GetType("Diag.Ui.CustomControls.ParseEapLog", true)!)!;
            dynamic options = parser.GetType().GetMethod("GetParserOptions", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(parser, new object[] { value })!;

            Assert.Equal(Encoding.Unicode, (Encoding)options.Encoding);
            Assert.Equal(67, (int)options.Index1);
        }
    }
}
