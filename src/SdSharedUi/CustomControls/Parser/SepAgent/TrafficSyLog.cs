/*
 * Turns traffic records from a hex-encoded text log into rows of a DataTable whose columns depend
 * on the product. CreateDataTable has to run first, because AddNextLogEntry writes into the
 * columns that match the same product check. Each AddNextLogEntry call reads one record at
 * position. The declared record length sets a limit on every field read, and the read helpers move
 * position forward by reference through the fields in a fixed order. At the end, position is left
 * at the record's end so the caller can loop to the next record.
 */
using System;
using System.Data;


using Diag.Lib;

using static Diag.ProductName;

namespace Diag.Ui.CustomControls.Parser.SepAgent
{
    internal class TrafficSyLog : SyLog
    {
        /// <summary>
        /// Ties this parser to traffic-type logs.
        /// </summary>
        protected override LogType ExpectedLogType => LogType.Traffic;

        public TrafficSyLog(ProductShortName productShortName) : base(productShortName) { }

        public override void CreateDataTable(string name)
        {
            // Adds the shared columns first, including the date column that AddNextLogEntry fills
            // for every product.
            CreateCommonDataTable(name);

            // The SEP agent layout has its own columns; other products get only Severity, Message and
            // Count, and AddNextLogEntry must fill matching columns.
            if(ProductShortName == ProductShortName.SepAgent)
            {
                DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Action", true));
                DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Severity", true));
                DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Direction", true));
                DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Protocol", true));
                DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "RemoteHost", "Remote Host", true));
                DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "RemoteMac", "Remote Mac", true));
                DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "RemotePort", "Remote Port", true));
                DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "LocalHost", "Local Host", true));
                DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "LocalMac", "Local Mac", true));
                DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "LocalPort", "Local Port", true));
                DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Application", true));
                DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "User", true));
                DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "UserDomain", "User Domain", true));
                DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Location", true));
                DataTable.Columns.Add(SdDataColumn.Create(typeof(int), "Occurrences", true));
                DataTable.Columns.Add(SdDataColumn.Create(typeof(DateTime), "BeginDate", "Begin Time", true));
                DataTable.Columns.Add(SdDataColumn.Create(typeof(DateTime), "EndDate", "End Time", true));
                DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Rule", true));
            }
            else
            {
                DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Severity", true));
                DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Message", true));
                DataTable.Columns.Add(SdDataColumn.Create(typeof(uint), "Count", true));
            }
        }


        protected override void AddNextLogEntry(ref long position)
        {
            // The start is captured before line breaks are skipped, so the record length is
            // counted from here, including any CR or LF characters before the record.
            var startPosition = position;
            try
            {
                // Records can be separated by CR or LF characters, and those are not part of the
                // length field.
                while(Peek(position) == CrChar || Peek(position) == LfChar)
                {
                    ++position;
                }

                // The length field is read with a limit of nine characters past the current
                // position, because the record end is not yet known.
                var recordLength = ReadHexUint(ref position, position + 8 + 1); // length of record is limited to 4 bytes possibly causing overflow issues! Check if log format works this way
                // Example: if position was 100 and the length reads as 0x1F4 (500), every later
                // field is bounded by 600.
                var recordMaxPosition = startPosition + recordLength;

                var recordDate = ReadHexUlong(ref position, recordMaxPosition);
                uint reserved0 = ReadHexUint(ref position, recordMaxPosition);

                var localHost = ReadHexUint(ref position, recordMaxPosition);
                var remoteHost = ReadHexUint(ref position, recordMaxPosition);
                var localPort = ReadHexUint(ref position, recordMaxPosition);
                var remotePort = ReadHexUint(ref position, recordMaxPosition);
                var direction = ReadHexUint(ref position, recordMaxPosition);

                var beginDate = ReadHexUlong(ref position, recordMaxPosition);
                var endDate = ReadHexUlong(ref position, recordMaxPosition);
                var occurrences = ReadHexUint(ref position, recordMaxPosition);

                var blocked = ReadHexUint(ref position, recordMaxPosition);
                var reserved2 = ReadHexUint(ref position, recordMaxPosition);
                var severity = ReadHexUint(ref position, recordMaxPosition);

                // The GUID and the first string are read only to move past them. Their values are
                // not used.
                ReadHexGuid(ref position, recordMaxPosition);
                ReadString(ref position, recordMaxPosition, false, true);
                var RuleName = ReadString(ref position, recordMaxPosition, false, true);
                var ApplicationName = ReadString(ref position, recordMaxPosition, true, true);

                var localMac = "";
                var remoteMac = "";
                var location = "";
                var user = "";
                var domain = "";
                var remoteIPv6 = "";
                var localIPv6 = "";

                // A tab after the application name marks an extended block with MAC, location,
                // user and domain data. Without it these fields stay empty.
                if(WasTab(position))
                {
                    localMac = ToMacAddress(position, recordMaxPosition);
                    // The second MAC address is read 17 characters after the first one. The jump
                    // of 34 then moves past both fields.
                    remoteMac = ToMacAddress(position + 17, recordMaxPosition);
                    position += 34;
                    location = ReadString(ref position, recordMaxPosition, false, true);
                    user = ReadString(ref position, recordMaxPosition, false, true);
                    domain = ReadString(ref position, recordMaxPosition, true, true);

                    // The IPv6 pair is read only for SEP agent records that have one more tab-separated
                    // block.
                    if(ProductShortName == ProductShortName.SepAgent && WasTab(position))
                    {
                        _ = ReadHexUint(ref position, recordMaxPosition);
                        _ = ReadHexUint(ref position, recordMaxPosition); // Always 0xFFFFFFFF
                        remoteIPv6 = ReadHexIPv6Addr(ref position, recordMaxPosition);
                        localIPv6 = ReadHexIPv6Addr(ref position, recordMaxPosition);
                    }
                }

                var address1 = remoteIPv6; // Address is Value of b.RemoteAddress, if not 0, otherwise Value of b.RemoteAddress_inet6
                var address2 = localIPv6; // Address is Value of b.LocalAddress, if not 0, otherwise Value of b.LocalAddress_inet6

                // The IPv4 values are used if either IPv4 host is non-zero, or if both IPv6
                // strings are empty or "::". Example: both IPv4 hosts are 0 and remoteIPv6 is
                // "fe80::1", so the IPv6 pair is kept. If both IPv4 hosts are 0 and both IPv6
                // strings are "::", ToIPAddress(0) is used for both addresses.
                if(remoteHost != 0 || localHost != 0 || ((string.IsNullOrEmpty(address1) || address1 == "::") && (string.IsNullOrEmpty(address2) || address2 == "::")))
                {
                    address1 = ToIPAddress(remoteHost);
                    address2 = ToIPAddress(localHost);
                }

                var row = DataTable.NewRow();
                row[DateColumn] = ToDateTime(recordDate);
                // The mask clears the two lowest bits before conversion. Example: 0x13 becomes
                // 0x10, so severities that differ only in those bits map to the same text.
                row["Severity"] = ConvertSecuritySeverity(severity & 0xFFFFFFFC);

                if(ProductShortName == ProductShortName.SepAgent)
                {
                    row["Action"] = ToBoolean(blocked, "Blocked", "Allowed");
                    row["Severity"] = ConvertSecuritySeverity(severity & 0xFFFFFFFC);
                    row["Direction"] = ConvertDirection(direction);
                    row["RemoteHost"] = address1;
                    // A port of 0 is shown as an empty cell instead of "0".
                    row["RemotePort"] = remotePort != 0 ? remotePort.ToString() : string.Empty;
                    row["RemoteMac"] = remoteMac;
                    row["LocalHost"] = address2;
                    row["LocalPort"] = localPort != 0 ? localPort.ToString() : string.Empty;
                    row["LocalMac"] = localMac;
                    row["Application"] = ApplicationName;
                    row["User"] = user;
                    row["UserDomain"] = domain;
                    row["Location"] = location;
                    row["Occurrences"] = occurrences;
                    row["BeginDate"] = ToDateTime(beginDate).ToString("yyyy-MM-dd HH:mm:ss");
                    row["EndDate"] = ToDateTime(endDate).ToString("yyyy-MM-dd HH:mm:ss");
                    row["Rule"] = RuleName;
                }
                else
                {
                    var actionStr = ToBoolean(blocked, "blocked", "allowed");
                    // The message shows the local address first and the remote address second,
                    // because address2 holds the local side.
                    row["Message"] = "Traffic has been " + actionStr + " from application " + ApplicationName + " based on rule '" + RuleName + "'. (" + address2 + " -> " + address1 + ")";
                    row["Count"] = occurrences;
                }

                DataTable.Rows.Add(row);

                // Moving to the computed end skips any trailing fields this parser does not read,
                // so the next call starts at the next record even when the layout has more data.
                position = recordMaxPosition; // Set Position back to correct position before the start of the next Record
            }
            catch(Exception ex)
            {
                // The error is logged and the parser is marked invalid before the exception is
                // rethrown as a FormatException with the original as its inner exception. In that
                // case position may already have moved partway into the bad record.
                LogFile.Current.Write(ex);
                IsValid = false;
                throw new FormatException("Error reading logfile: " + ex.Message, ex);
            }
        }
    }
}
