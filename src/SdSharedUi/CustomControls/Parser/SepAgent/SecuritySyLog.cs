/*
 * Turns each security-log record in the raw byte buffer into one row of the shared DataTable,
 * using the hex and string readers inherited from SyLog. CreateDataTable must run first so that
 * the columns written in AddNextLogEntry exist. SyLog.UpdateDataTable then calls AddNextLogEntry
 * once per record, and each call leaves the position at the start of the next record. A record is
 * a run of tab-separated hex fields, then strings and a binary blob, then up to two optional
 * tab-introduced extensions that carry MAC, user and signature details.
 */
using System.Data;
using Diag.Lib;

namespace Diag.Ui.CustomControls.Parser.SepAgent
{
    internal class SecuritySyLog : SyLog
    {
        /// <summary>
        /// The header check in SyLog accepts the buffer only when its first hex field equals this
        /// value, 1.
        /// </summary>
        protected override LogType ExpectedLogType
        {
            get
            {
                return LogType.Security;
            }
        }

        public SecuritySyLog(ProductName.ProductShortName productShortName)
            : base(productShortName)
        {
        }

        /// <summary>
        /// Column names here must match the keys written in AddNextLogEntry; the common Date column
        /// is added first by CreateCommonDataTable.
        /// </summary>
        public override void CreateDataTable(string name)
        {
            CreateCommonDataTable(name);
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "EventType", "Event Type", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Severity", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Direction", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Protocol", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "RemoteHost", "Remote Host", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "RemotePort", "Remote Port", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "RemoteMac", "Remote MAC", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "LocalHost", "Local Host", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "LocalPort", "Local Port", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "LocalMac", "Local MAC", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Application", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "SignatureId", "Signature Id", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "SignatureSubId", "Signature SubId", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "SignatureName", "Signature Name", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "IntrusionUrl", "Intrusion-URL", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "XIntrusionPayloadUrl", "X-Intrusion-Payload-Url", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "User", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "UserDomain", "User Domain", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Location", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(int), "Occurrences", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(System.DateTime), "BeginDate", "Begin Time", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(System.DateTime), "EndDate", "End Time", true));
        }

        protected override void AddNextLogEntry(ref long position)
        {
            try
            {
                // Keeps the record start, because record_length counts from here and not from
                // after the length field.
                long next = position;

                /* common header beg */
                uint record_length = ReadHexUint(ref position, position + 9);
                // The length field is read with a limit nine bytes ahead, room for eight hex
                // digits and a tab. A length of 0x1A4 on a record starting at 72 puts limit_pos at
                // 492, which then bounds every later read of this record.
                long limit_pos = next + record_length;

                ulong timestamp = ReadHexUlong(ref position, limit_pos);
                uint eventid = ReadHexUint(ref position, limit_pos);
                uint severity = ReadHexUint(ref position, limit_pos);
                uint remote_host = ReadHexUint(ref position, limit_pos);
                uint local_host = ReadHexUint(ref position, limit_pos);
                uint protocol_code = ReadHexUint(ref position, limit_pos);
                /* uint sid = */
                ReadHexUint(ref position, limit_pos);
                uint direction = ReadHexUint(ref position, limit_pos);
                ulong begin_date = ReadHexUlong(ref position, limit_pos);
                ulong end_date = ReadHexUlong(ref position, limit_pos);
                uint num_occurences = ReadHexUint(ref position, limit_pos);
                // The blob length is capped at 65536 bytes before it is used to read the blob
                // further down.
                uint binary_len = System.Math.Min(ReadHexUint(ref position, limit_pos), 65536);
                /* common header end */

                /* dynamic header */
                /* reserved =  */ ReadString(ref position, limit_pos);
                /* context = */ ReadString(ref position, limit_pos);
                // Activity is the third string of the dynamic header and fills the Application
                // column; the first two strings are read only to move past them.
                string activity = ReadString(ref position, limit_pos, isTabEatenIfNoData: true);
                /* ptr = */ ReadBinaryData(ref position, limit_pos, binary_len);
                /* dynamic header end */

                string mac_address_local = "";
                string mac_address_remote = "";
                string location = "";
                string computer = "";
                string domain = "";
                uint? remote_port = null;
                uint? local_port = null;
                string remote_ipv6_addr = string.Empty;
                string local_ipv6_addr = string.Empty;
                uint? sig_id = null;
                uint? sig_subid = null;
                string intrusion_url = string.Empty;
                string x_intrusion_payload_url = string.Empty;
                string sig_name = string.Empty;

                // A tab right after the blob marks the first extension. Without it, every
                // extension value keeps its default above and the row is still written.
                if (TrySkipTab(ref position, limit_pos))
                {
                    // Each MAC is six raw bytes, with the remote one starting 17 bytes after the
                    // local one. ToMacAddress does not move the position, so the 34 bytes are
                    // stepped over by hand below.
                    mac_address_local = ToMacAddress(position, limit_pos);
                    mac_address_remote = ToMacAddress(position + 17, limit_pos);
                    position += 34;
                    location = ReadString(ref position, limit_pos);
                    computer = ReadString(ref position, limit_pos);
                    GetBytes(ref position, 80);
                    // The domain ends at a tab, CR or LF, and no trailing tab is consumed, so the
                    // following tab check still sees it.
                    domain = ReadString(ref position, limit_pos, crlf_delimited: true, isTabEatenIfNoData: false);

                    // A second tab opens the signature extension: hex ids and ports, two packed
                    // IPv6 addresses, then three strings.
                    if (TrySkipTab(ref position, limit_pos))
                    {
                        sig_id = ReadHexUint(ref position, limit_pos);
                        sig_subid = ReadHexUint(ref position, limit_pos);
                        /* application_enum (skipped) */ ReadHexUint(ref position, limit_pos);
                        /* signature_engine_enum (skipped) */ ReadHexUint(ref position, limit_pos);
                        remote_port = ReadHexUint(ref position, limit_pos);
                        local_port = ReadHexUint(ref position, limit_pos);
                        remote_ipv6_addr = ReadHexIPv6Addr(ref position, limit_pos);
                        local_ipv6_addr = ReadHexIPv6Addr(ref position, limit_pos);
                        sig_name = ReadString(ref position, limit_pos);
                        intrusion_url = ReadString(ref position, limit_pos);
                        x_intrusion_payload_url = ReadString(ref position, limit_pos);
                    }
                }

                // The variable names are crossed here and crossed back when the row is filled. As
                // a result, RemoteHost receives the remote address and LocalHost receives the
                // local one.
                string remote_host_str = local_ipv6_addr;
                string local_host_str = remote_ipv6_addr;
                // The IPv4 fields win when either is nonzero, or when neither IPv6 string holds an
                // address (empty because the extension was absent, or "::" for all zeros). IPv6
                // text is shown only when both IPv4 fields are zero and at least one IPv6 address
                // is present.
                if (remote_host != 0 || local_host != 0 || ((string.IsNullOrEmpty(remote_host_str) || remote_host_str == "::") && (string.IsNullOrEmpty(local_host_str) || local_host_str == "::")))
                {
                    remote_host_str = ToIPAddress(local_host);
                    local_host_str = ToIPAddress(remote_host);
                }

                DataRow row = DataTable.NewRow();
                row[DateColumn] = ToDateTime(timestamp);
                row["EventType"] = ConvertEventId(eventid);
                // the two low bits of the severity field are ignored
                row["Severity"] = ConvertSecuritySeverity(severity & ~(uint)3);
                row["Direction"] = ConvertDirection(direction);
                row["Protocol"] = ConvertProtocol(protocol_code);
                row["RemoteHost"] = local_host_str;
                // A null port means the signature extension was absent, and the cell stays unset;
                // a port of 0 is written as an empty string. The signature ids below follow the
                // same rule.
                if (remote_port != null)
                    row["RemotePort"] = remote_port.Value == 0 ? string.Empty : remote_port.Value.ToString();
                row["RemoteMac"] = mac_address_remote;
                row["LocalHost"] = remote_host_str;
                if (local_port != null)
                    row["LocalPort"] = local_port.Value == 0 ? string.Empty : local_port.Value.ToString();
                row["LocalMac"] = mac_address_local;
                row["Application"] = activity;
                if (sig_id != null)
                    row["SignatureId"] = sig_id.Value == 0 ? string.Empty : sig_id.Value.ToString();
                if (sig_subid != null)
                    row["SignatureSubId"] = sig_subid.Value == 0 ? string.Empty : sig_subid.Value.ToString();
                row["SignatureName"] = sig_name;
                row["IntrusionUrl"] = intrusion_url;
                row["XIntrusionPayloadUrl"] = x_intrusion_payload_url;
                // The second string of the first extension fills the User column; the first fills
                // Location.
                row["User"] = computer;
                row["UserDomain"] = domain;
                row["Location"] = location;
                row["Occurrences"] = num_occurences;
                // Begin and end times are written as formatted UTC text, while the Date column
                // gets the DateTimeOffset itself.
                row["BeginDate"] = ToDateTime(begin_date).ToString(@"yyyy-MM-dd HH:mm:ss");
                row["EndDate"] = ToDateTime(end_date).ToString(@"yyyy-MM-dd HH:mm:ss");
                DataTable.Rows.Add(row);
                // Jumping to limit_pos makes the next record start at this record's start plus
                // record_length, whatever bytes were left unread.
                position = limit_pos;
            }
            catch (System.Exception ex)
            {
                // Any failure, such as a missing hex digit, is logged, marks the log invalid and
                // is rethrown as FormatException. This ends UpdateDataTable for this buffer, and
                // rows already added stay in the table.
                LogFile.Current.Write(ex);
                IsValid = false;
                throw new System.FormatException(@"Error reading logfile: " + ex.Message, ex);
            }
        }
    }
}
