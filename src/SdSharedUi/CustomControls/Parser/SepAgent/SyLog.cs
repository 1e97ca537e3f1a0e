/*
 * Holds one SEP agent log file as a byte array and parses its tab-separated, mostly hexadecimal
 * text into a DataTable, leaving each record layout to a subclass. Create picks the subclass and
 * builds its columns. Init loads bytes and checks the 72-byte header against the subclass's
 * expected type. UpdateDataTable then walks the records from offset 72, calling the subclass's
 * AddNextLogEntry, which advances a shared position with the protected readers here. Every reader
 * takes that position by ref together with a limit and stops at the limit or at the end of the
 * data; most also consume one trailing tab. The Convert helpers turn numeric codes into display
 * text.
 */
using Diag.Lib;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace Diag.Ui.CustomControls.Parser.SepAgent
{
    public abstract class SyLog
    {
        /// <summary>
        /// Every table gets this column first, as a DateTimeOffset.
        /// </summary>
        protected const string DateColumn = @"Date";
        protected const string EventColumn = @"Event";
        protected const byte CrChar = 0x0D;
        protected const byte LfChar = 0x0A;

        /// <summary>
        /// Set by Init and read by every reader. It is replaced, not cleared, when Init is called
        /// again for another archive.
        /// </summary>
        private byte[] data;
        /// <summary>
        /// Number of records taken from the header; UpdateDataTable reads at most this many.
        /// </summary>
        protected int count;
        /// <summary>
        /// Byte count stepped over by UpdateDataTable just before record number first_id.
        /// </summary>
        protected uint empty_size;
        /// <summary>
        /// Record index at which the empty_size gap is applied; 0 means no gap.
        /// </summary>
        protected uint first_id;

        public abstract void CreateDataTable(string name);
        protected abstract LogType ExpectedLogType { get; }
        /// <summary>
        /// Must read one record starting at position and leave position at the start of the next
        /// record.
        /// </summary>
        protected abstract void AddNextLogEntry(ref long position);

        /// <summary>
        /// Set only by CreateCommonDataTable. Init leaves it alone, so rows from every buffer
        /// loaded into the same instance accumulate here.
        /// </summary>
        public DataTable DataTable { get; protected set; }
        public ProductName.ProductShortName ProductShortName { get; }

        protected void CreateCommonDataTable(string name)
        {
            DataTable = new DataTable(name);
            DataTable.Columns.Add(SdDataColumn.Create(typeof(System.DateTimeOffset), DateColumn, true));
        }

        /// <summary>
        /// Display names for every EventID member, looked up by ConvertEventId after the number is
        /// parsed.
        /// </summary>
        private readonly Dictionary<EventID, string> _mapEventIDToStr = new Dictionary<EventID, string>
        {
            { EventID.SecurityEngineStarted, "Security Engine Started" },
            { EventID.InvalidTrafficByRule, "Invalid Traffic By Rule" },
            { EventID.PortScanning, "Port Scan" },
            { EventID.DOSDetected, "Denial of Service" },
            { EventID.TrojanDetected, "Trojan Horse" },
            { EventID.ExecFileChanged, "Executable File Changed" },
            { EventID.IntrusionDetected, "Intrusion Detection System" },
            { EventID.AttackerSeal, "Active Response" },
            { EventID.MACSpoofing, "MAC Spoofing" },
            { EventID.NoAV, "Host Integrity Failed" },
            { EventID.AV, "Host Integrity Passed" },
            { EventID.AttackerSealFinished, "Active Response Disengaged" },
            { EventID.ExecFileChangeDetected, "Executable File Change Detected" },
            { EventID.ExecFileChangeAccepted, "Executable File Change Accepted" },
            { EventID.ExecFileChangeDenied, "Executable File Change Denied" },
            { EventID.AttackerSealCanceled, "Active Response Canceled" },
            { EventID.ApplicationHijacking, "Application Hijacking" },
            { EventID.AVIgnored, "Host Integrity Failed but reported as pass" },
            { EventID.AVMsg, "Host Integrity Message" },
            { EventID.DevManMsg, "Device Manager" },
            { EventID.SysGuardLog, "Buffer Overflow" },
            { EventID.SysferException, "Sysfer Exception" },
            { EventID.SAVEvent, "SAV Event" },
            { EventID.AVAttackTrafficDetected, "AV Attack Traffic Detected" },
            { EventID.InitTCP, "TCP" },
            { EventID.UDPBlocked, "UDP" },
            { EventID.Ping, "PING" },
            { EventID.ICMP, "ICMP" },
            { EventID.Ethernet, "Ethernet" },
            { EventID.IP, "IP" },
            { EventID.RawEthPacket, "Packet" },
            { EventID.BrowserProtection, "Browser Protection" },
            { EventID.DeviceControlEnabledDevice, "Device Control Enabled Device" }
        };

        protected SyLog(ProductName.ProductShortName productShortName)
        {
            ProductShortName = productShortName;
        }

        /// <summary>
        /// Requires a successful Init first, and throws otherwise. It reads records from offset 72
        /// until count records are done.
        /// </summary>
        public void UpdateDataTable()
        {
            if (!IsValid)
                throw new InvalidOperationException(@"Attempt to read invalid log");

            // the non-existing skipped chunk cannot be used to compute the position
            long position = GetFirstLogEntryPosition();

            // Also stops if position ever equals 0xFFFFFFFF.
            for (int i = 0; i < count && position != 0xFFFFFFFF; i++)
            {
                // Before record first_id (unless that is record 0), the position jumps over
                // empty_size bytes. With count 5, first_id 3 and empty_size 200, records 0 to 2
                // are read back to back, and record 3 starts 200 bytes after record 2 ends.
                if (i == first_id && i != 0)
                    position += empty_size;

                AddNextLogEntry(ref position);
            }
        }

        /// <summary>
        /// Maps the log type to a subclass and builds its columns; any other type yields null and
        /// no table.
        /// </summary>
        public static SyLog Create(Diag.Script.SepAgentLog.LogType logType, string name, ProductName.ProductShortName productShortName)
        {
            SyLog log = null;
            switch (logType)
            {
                case Diag.Script.SepAgentLog.LogType.SystemLog:
                    log = new SystemSyLog(productShortName);
                    break;

                case Diag.Script.SepAgentLog.LogType.SecurityLog:
                    log = new SecuritySyLog(productShortName);
                    break;

                case Diag.Script.SepAgentLog.LogType.TrafficLog:
                    log = new TrafficSyLog(productShortName);
                    break;

                case Diag.Script.SepAgentLog.LogType.PacketLog:
                    log = new PacketSyLog(productShortName);
                    break;

                case Diag.Script.SepAgentLog.LogType.ProcessLog:
                    log = new ProcessSylog(productShortName);
                    break;
            }

            log?.CreateDataTable(name);
            return log;
        }

        /// <summary>
        /// Enum.TryParse accepts any numeric string that fits in int, so an undefined value such as
        /// 3 still parses and comes back as "3". Only values above int.MaxValue take the failure
        /// branch. None is shown as Information.
        /// </summary>
        public string ConvertSystemSeverity(uint systemSeverity)
        {
            if (!Enum.TryParse(systemSeverity.ToString(), out SystemSeverity severity))
                return $"Unknown Severity: {severity}";
            return severity == SystemSeverity.None ? @"Information" : severity.ToString();
        }

        /// <summary>
        /// Parses the same way. The defined values 0, 4, 8 and 12 become names, with Info shown as
        /// Information, and an undefined 16 comes back as "16".
        /// </summary>
        protected string ConvertSecuritySeverity(uint securitySeverity)
        {
            if (!Enum.TryParse(securitySeverity.ToString(), out SecuritySeverity severity))
                return $"Unknown Severity: {securitySeverity}";
            return severity == SecuritySeverity.Info ? @"Information" : severity.ToString();
        }

        /// <summary>
        /// A number outside the enum still parses but has no dictionary entry, so 999 yields
        /// "Unable to map EventID: 999". Every defined member has an entry.
        /// </summary>
        public string ConvertEventId(uint event_id)
        {
            if (!Enum.TryParse(event_id.ToString(), out EventID event_id_enum))
                return $"Unknown EventID: {event_id}";

            if (!_mapEventIDToStr.TryGetValue(event_id_enum, out string event_id_str))
                return $"Unable to map EventID: {event_id_enum}";

            return event_id_str;
        }

        /// <summary>
        /// Two values get spelled-out text, and the rest use the member name. For example, 1 gives
        /// "Inbound" and an undefined 9 gives "9".
        /// </summary>
        public string ConvertDirection(uint value)
        {
            if (!Enum.TryParse(value.ToString(), out Direction direction))
                return $"Unknown Direction: {value}";

            switch(direction)
            {
                case Direction.AnyDir:
                    return "Any Direction";
                case Direction.BothDir:
                    return "Both Directions";
                default:
                    return direction.ToString();
            }
        }

        /// <summary>
        /// For example, 2 gives "TCP", and an undefined number is echoed as its digits.
        /// </summary>
        public string ConvertProtocol(uint value)
        {
            if (!Enum.TryParse(value.ToString(), out Protocol protocol))
                return $"Unknown Protocol: {value}";

            return protocol.ToString();
        }

        /// <summary>
        /// Must precede UpdateDataTable for each buffer. It resets the header fields and sets
        /// IsValid from ReadLogHeader.
        /// </summary>
        public void Init(byte[] bytes)
        {
            data = bytes;
            count = 0;
            empty_size = 0;
            first_id = 0;
            IsValid = ReadLogHeader();
        }

        public bool IsValid { get; protected set; }

        public int Count { get { return count; } }

        /// <summary>
        /// Consumes a single 0x09 byte only when it lies before both the limit and the end of the
        /// data, and reports whether it did.
        /// </summary>
        protected bool TrySkipTab(ref long pos, long limit_pos)
        {
            if (pos < limit_pos && pos < data.Length && data[pos] == 0x09)
            {
                pos++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when the byte just before pos is a tab; pos 0 or a pos past the end gives false.
        /// </summary>
        protected bool WasTab(long pos)
        {
            return pos > 0 && pos <= data.Length && data[pos - 1] == 0x09;
        }

        /// <summary>
        /// Folds lowercase to uppercase by subtracting 32, moves 'A' to 'F' down by 7 so they
        /// follow '9', then subtracts '0'. For example, 'c' becomes 0x43, then 0x3C, then 12. Bytes
        /// below '0' wrap in byte arithmetic and fail the below-16 test, as do letters past 'F'.
        /// pos advances only on success, and at a bound digit is 0.
        /// </summary>
        private static bool ReadHexDigit(byte[] data, ref long pos, long limit_pos, out byte digit)
        {
            if (pos < limit_pos && pos < data.Length)
            {
                digit = data[pos];
                if (digit >= 'a')
                    digit -= 'a' - 'A';
                if (digit >= 'A')
                    digit -= 'A' - '9' - 1;
                digit -= (byte)'0';
                if (digit < 16)
                {
                    pos++;
                    return true;
                }
            }
            else
            {
                digit = 0;
            }
            return false;
        }

        /// <summary>
        /// Returns 0 for any position outside the buffer instead of throwing.
        /// </summary>
        protected byte Peek(long position)
        {
            if (position < 0 || position >= data.Length)
                return 0;
            return data[position];
        }

        /// <summary>
        /// Reads up to four hex digits with no delimiter and swaps the two bytes, so "3412" yields
        /// 0x1234. It stops early at a non-digit, throws FormatException when the first digit is
        /// missing, and consumes no tab.
        /// </summary>
        protected ushort ReadHexUshortLittleEndianNoDelimiter(ref long pos, long limit_pos)
        {
            ushort word = 0;
            for (int i = 0; i < 4; ++i)
            {
                if (!ReadHexDigit(data, ref pos, limit_pos, out byte digit))
                {
                    if (i == 0) throw new FormatException(@"Hexadecimal digit expected.");
                    break;
                }
                word <<= 4;
                word |= digit;
            }
            return (ushort)((word >> 8) | (word << 8));
        }

        /// <summary>
        /// Reads up to eight hex digits, stopping at the first non-digit, then consumes one tab if
        /// present. For example, "1A4\t" yields 0x1A4 with pos past the tab, and a ninth digit is
        /// left for the next read.
        /// </summary>
        protected uint ReadHexUint(ref long pos, long limit_pos)
        {
            var ret = ReadHexUint(data, ref pos, limit_pos);
            TrySkipTab(ref pos, limit_pos);
            return ret;
        }

        /// <summary>
        /// Shared digit loop with no tab handling. Its FormatException on a missing first digit is
        /// what stops a parse at a malformed field.
        /// </summary>
        private static uint ReadHexUint(byte[] data, ref long pos, long limit_pos)
        {
            uint dword = 0;
            for (int i = 0; i < 8; ++i)
            {
                if (!ReadHexDigit(data, ref pos, limit_pos, out byte digit))
                {
                    if (i == 0) throw new FormatException(@"Hexadecimal digit expected.");
                    break;
                }
                dword <<= 4;
                dword |= digit;
            }
            return dword;
        }

        /// <summary>
        /// Same as ReadHexUint but with up to 16 digits, for FILETIME timestamps and other 64-bit
        /// fields.
        /// </summary>
        protected ulong ReadHexUlong(ref long pos, long limit_pos)
        {
            ulong dword = 0;
            for (int i = 0; i < 16; ++i)
            {
                if (!ReadHexDigit(data, ref pos, limit_pos, out byte digit))
                {
                    if (i == 0) throw new FormatException(@"Hexadecimal digit expected.");
                    break;
                }
                dword <<= 4;
                dword |= digit;
            }
            TrySkipTab(ref pos, limit_pos);
            return dword;
        }

        /// <summary>
        /// Needs more than 32 bytes before both bounds. It then copies 32 hex digits in their
        /// original case, inserts dashes before digits 8, 12, 16 and 20, and wraps the result in
        /// braces. A bad digit returns an empty string, with pos left after the digits already
        /// read.
        /// </summary>
        protected string ReadHexGuid(ref long pos, long limit_pos)
        {
            if (pos + 32 < limit_pos && pos + 32 < data.Length)
            {
                var sb = new StringBuilder(50);
                sb.Append('{');
                for (int n = 0; n < 32; ++n)
                {
                    if (!ReadHexDigit(data, ref pos, limit_pos, out byte digit))
                    {
                        TrySkipTab(ref pos, limit_pos);
                        return "";
                    }

                    switch (n)
                    {
                        case 8:
                        case 12:
                        case 16:
                        case 20:
                            sb.Append('-');
                            break;
                    }

                    sb.Append((char)data[pos - 1]);
                }
                sb.Append('}');
                TrySkipTab(ref pos, limit_pos);
                return sb.ToString();
            }

            TrySkipTab(ref pos, limit_pos);
            return "";
        }

        /// <summary>
        /// Reads eight 4-digit little-endian groups packed with no separators (32 hex characters)
        /// and consumes one tab. It then prints the groups in lowercase hex, with one run of zero
        /// groups collapsed to "::".
        /// </summary>
        protected string ReadHexIPv6Addr(ref long pos, long limit_pos)
        {
            var ipv6 = new ushort[8];
            for (int i = 0; i < 8; ++i)
            {
                ipv6[i] = ReadHexUshortLittleEndianNoDelimiter(ref pos, limit_pos);
            }
            TrySkipTab(ref pos, limit_pos);

            // canonical form of ipv6 address here - we shorten the adress one
            // longest string of consecutive zeros, but only if at least two
            // octets are affected, longest one is chosen, if it's multiple empty
            // parts one on the left is chosen

            int ipv6_empty_pos = 0;
            int ipv6_empty = 0;

            int current_pos = 0;
            int current_len = 0;

            for (int i = 0; i < 8; ++i)
            {
                if (ipv6[i] == 0)
                {
                    if (current_len == 0)
                    {
                        current_pos = i;
                        current_len = 1;
                    }
                    else
                    {
                        current_len++;
                    }
                }
                else
                {
                    // A run ends at a nonzero group. Because the test is >=, a later run of equal
                    // length replaces an earlier one, so groups 1,0,0,2,0,0,3,4 print as
                    // "1:0:0:2::3:4". A single zero group also counts as a run.
                    if (current_len >= ipv6_empty)
                    {
                        ipv6_empty_pos = current_pos;
                        ipv6_empty = current_len;
                    }
                    current_pos = 0;
                    current_len = 0;
                }
            }

            // A run reaching the last group is only closed here, so groups 1,0,0,0,0,0,0,0 print
            // as "1::".
            if (current_len >= ipv6_empty)
            {
                ipv6_empty_pos = current_pos;
                ipv6_empty = current_len;
            }

            var ipv6Str = new StringBuilder(50);
            for(int i = 0; i < 8; ++i)
            {
                // Writes the run as an extra colon and jumps past it. For example,
                // 2001,db8,0,0,0,0,0,1 gives "2001:db8::1", and all zeros give "::" because the
                // jump passes index 7.
                if (i == ipv6_empty_pos && ipv6_empty > 0)
                {
                    ipv6Str.Append(':');
                    i += ipv6_empty;
                    if (i > 7)
                    {
                        ipv6Str.Append(':');
                        break;
                    }
                }

                if (i > 0)
                    ipv6Str.Append(':');
                ipv6Str.Append($"{ipv6[i]:x}");
            }

            return ipv6Str.ToString();
        }

        /// <summary>
        /// Copies len bytes starting at pos into a new array; pos itself is left where it was.
        /// </summary>
        protected byte[] GetBytes(ref long pos, long len)
        {
            var ret = new byte[len];
            for (int i = 0; i < len; i++)
            {
                ret[i] = data[pos + i];
            }
            return ret;
        }

        /// <summary>
        /// Scans to the next tab, the limit or the end of the data (and also CR or LF when
        /// crlf_delimited is set), then leaves pos at the delimiter. It decodes the span as UTF-8
        /// when SdEncoding.Detect reports UTF8, and with Encoding.Default otherwise. When
        /// isTabEatenIfNoData is set, the following tab is consumed whether or not text was found;
        /// when it is cleared, no tab is consumed. An empty field returns an empty string.
        /// </summary>
        protected string ReadString(ref long pos, long limit_pos, bool crlf_delimited = false, bool isTabEatenIfNoData = true)
        {
            long string_end = pos;

            while (string_end < limit_pos && string_end < data.Length && data[string_end] != 0x09)
            {
                if (crlf_delimited && (data[string_end] == LfChar || data[string_end] == CrChar))
                    break;
                string_end++;
            }

            long len = string_end - pos;
            if (len > 0)
            {
                Encoding encoding = Encoding.Default;
                if (SdEncoding.Detect(data, (int)pos, (int)len) == Diag.Database.Models.DalreLin.SdArchiveEncoding.UTF8)
                    encoding = Encoding.UTF8;
                var ret = encoding.GetString(data, (int)pos, (int)len);
                pos = string_end;
                if (isTabEatenIfNoData)
                    TrySkipTab(ref pos, limit_pos);
                return ret;
            }
            else if (isTabEatenIfNoData)
                TrySkipTab(ref pos, limit_pos);

            return "";
        }

        /// <summary>
        /// Clamps n_bytes to what remains before the limit and the buffer end, decodes that many
        /// bytes and advances pos by the same count. With nothing left, it returns an empty string
        /// and leaves pos unchanged.
        /// </summary>
        protected string ReadDataString(ref long pos, long limit_pos, uint n_bytes, Encoding encoding)
        {
            long to_read = System.Math.Min(limit_pos - pos, data.Length - pos);
            if (to_read > 0)
            {
                if (n_bytes > to_read)
                    n_bytes = (uint)to_read;
                var chars = encoding.GetString(data, (int)pos, (int)n_bytes);
                pos += n_bytes;
                return chars;
            }
            return "";
        }

        /// <summary>
        /// Chooses a reader from SdEncoding.Detect run on all but the last byte of the blob. Text
        /// encodings are decoded, and anything else becomes a hex dump. No tab is consumed.
        /// </summary>
        protected string ReadBinaryData(ref long pos, long limit_pos, uint n_bytes)
        {
            var binary_data_encoding = SdEncoding.Detect(data, (int)pos, (int)n_bytes - 1);
            switch (binary_data_encoding)
            {
                case Diag.Database.Models.DalreLin.SdArchiveEncoding.ASCII:
                case Diag.Database.Models.DalreLin.SdArchiveEncoding.ANSI:
                case Diag.Database.Models.DalreLin.SdArchiveEncoding.MBCS:
                    return ReadDataString(ref pos, limit_pos, n_bytes, Encoding.Default);

                case Diag.Database.Models.DalreLin.SdArchiveEncoding.UTF8:
                    return ReadDataString(ref pos, limit_pos, n_bytes, Encoding.UTF8);

                default:
                    return ReadHexDump(ref pos, limit_pos, n_bytes);
            }
        }

        /// <summary>
        /// Clamps like ReadDataString. Bytes 0A 1B FF become "0A 1B FF", because BitConverter's
        /// dashes are replaced by spaces.
        /// </summary>
        protected string ReadHexDump(ref long pos, long limit_pos, uint n_bytes)
        {
            long to_read = System.Math.Min(limit_pos - pos, data.Length - pos);
            if (to_read > 0)
            {
                n_bytes = System.Math.Min(n_bytes, (uint)to_read);
                var dump = BitConverter.ToString(data, (int)pos, (int)n_bytes).Replace('-', ' ');
                pos += n_bytes;
                return dump;
            }
            return "";
        }

        /// <summary>
        /// Treats the value as a Windows FILETIME (100 ns ticks since 1601 UTC) and returns it with
        /// a zero offset.
        /// </summary>
        protected System.DateTimeOffset ToDateTime(ulong filetime)
        {
            return System.DateTimeOffset.FromFileTime((long)filetime).ToUniversalTime();
        }

        protected string ToIPAddress(uint addr)
        {
            return string.Format("{0}.{1}.{2}.{3}",
                addr & 0x000000FF,
                (addr & 0x0000FF00) >> 8,
                (addr & 0x00FF0000) >> 16,
                (addr & 0xFF000000) >> 24);
        }

        /// <summary>
        /// Reads six bytes at pos without moving any position. Fewer than six bytes before
        /// limit_pos gives an empty string, and all zeros gives "N/A".
        /// </summary>
        protected string ToMacAddress(long pos, long limit_pos)
        {
            if (pos < 0 || limit_pos - 6 < pos)
                return "";
            var res = string.Format("{0:X2}-{1:X2}-{2:X2}-{3:X2}-{4:X2}-{5:X2}",
                                data[pos],
                                data[pos + 1],
                                data[pos + 2],
                                data[pos + 3],
                                data[pos + 4],
                                data[pos + 5]);
            return res != @"00-00-00-00-00-00" ? res : @"N/A";
        }

        protected string ToYesNo(uint value)
        {
            return value == 0 ? "No" : "Yes";
        }

        protected string ToBoolean(uint value, string true_str, string false_str)
        {
            return value == 0 ? false_str : true_str;
        }

        /// <summary>
        /// A defined value becomes the prefix, the member name and "_LT"; any other value is
        /// printed as a decimal number.
        /// </summary>
        protected string ToEnumValue(uint value, Type enum_type, string ltprefix)
        {
            if (Enum.IsDefined(enum_type, (int)value))
            {
                return ltprefix + Enum.GetName(enum_type, (int)value) + "_LT";
            }
            return value.ToString() ?? "";
        }

        /// <summary>
        /// Reads five hex fields confined to the first 72 bytes: the log type, one unused field,
        /// empty_size, count and first_id. The log is valid only with at least one record and a
        /// type equal to ExpectedLogType. A malformed header resets count and returns false, while
        /// a type mismatch returns false with count kept.
        /// </summary>
        private bool ReadLogHeader()
        {
            try
            {
                long position = 0L;

                var log_type = ReadHexUint(ref position, 72);
                ReadHexUint(ref position, 72);
                empty_size = ReadHexUint(ref position, 72);
                count = (int)ReadHexUint(ref position, 72);   // total number of records in log
                first_id = ReadHexUint(ref position, 72);     // first record's id

                if (count > 0 && log_type == (uint)ExpectedLogType)
                {
                    IsValid = true;
                    return true;
                }
            }
            catch
            {
                count = 0;
                IsValid = false;
            }
            return false;
        }

        /// <summary>
        /// Must agree with the 72-byte bound used in ReadLogHeader, since records start right after
        /// the header.
        /// </summary>
        protected long GetFirstLogEntryPosition()
        {
            // the non-existing skipped chunk cannot be used to compute the position
            return 0x48; // 72
        }

        public static SyLog OpenLog(byte[] data)
        {
            try
            {
                long position = 0L;
                ReadHexUint(data, ref position, 72);
            }
            catch
            {
            }
            return null;
        }

        public enum Direction
        {
            None = 0,
            Inbound = 0x01,
            Outbound = 0x02,
            AnyDir = 0x03,
            BothDir = 0x04
        }

        /// <summary>
        /// These numbers are compared with the first header field, so their order must match the
        /// file's numbering.
        /// </summary>
        protected enum LogType
        {
            System = 0,
            Security,
            Traffic,
            Packet,
            Process,
        }

        public enum Protocol
        {
            None = 0,
            Others = 1,
            TCP = 2,
            UDP = 3,
            ICMP = 4
        }

        public enum SystemSeverity
        {
            None = 0,
            Fatal = 1,
            Error = 2,
            Warning = 4,
            Info = 8
        }

        /// <summary>
        /// The steps of four match the severity field after SecuritySyLog clears its two low bits.
        /// </summary>
        public enum SecuritySeverity
        {
            Critical = 0,
            Major = 4,
            Minor = 8,
            Info = 12
        }

        public enum EventID
        {
            SecurityEngineStarted = 101,

            InvalidTrafficByRule = 201,
            PortScanning = 202,
            DOSDetected = 203,
            TrojanDetected = 204,
            ExecFileChanged = 205,
            IntrusionDetected = 206,
            AttackerSeal = 207,
            MACSpoofing = 208,
            NoAV = 209,
            AV = 210,
            AttackerSealFinished = 211,
            ExecFileChangeDetected = 216,
            ExecFileChangeAccepted = 217,
            ExecFileChangeDenied = 218,
            AttackerSealCanceled = 219,
            ApplicationHijacking = 220,
            AVIgnored = 221,
            AVMsg = 237,
            DevManMsg = 238,
            SysGuardLog = 239,
            SysferException = 240,
            SAVEvent = 241,
            DeviceControlEnabledDevice = 242,
            AVAttackTrafficDetected = 248,
            BrowserProtection = 249,

            InitTCP = 301,
            UDPBlocked = 302,
            Ping = 303,
            ICMP = 306,
            Ethernet = 307,
            IP = 308,

            RawEthPacket = 401,
        }
    }
}
