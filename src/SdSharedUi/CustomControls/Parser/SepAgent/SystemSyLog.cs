/*
 * Parses system-log records into rows of date, severity and summary. Each record starts with a hex
 * length that bounds all reads. Then come a FILETIME timestamp, four hex fields of which only the
 * third is kept as the severity, and one summary string. The position then jumps to the record's
 * end.
 */
using Diag.Lib;
using System;
using System.Data;

namespace Diag.Ui.CustomControls.Parser.SepAgent
{
    internal class SystemSyLog : SyLog
    {
        protected override LogType ExpectedLogType
        {
            get { return LogType.System; }
        }

        public SystemSyLog(ProductName.ProductShortName productShortName)
            : base(productShortName)
        {
        }

        public override void CreateDataTable(string name)
        {
            CreateCommonDataTable(name);
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Severity", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Summary", true));
        }

        protected override void AddNextLogEntry(ref long position)
        {
            try
            {
                long next = position;

                /* common header beg */
                uint record_length = ReadHexUint(ref position, position + 9);
                // The length is counted from the record start, as in the security log.
                long limit_pos = next + record_length;

                ulong timestamp = ReadHexUlong(ref position, limit_pos);
                /* uint eventid = */ ReadHexUint(ref position, limit_pos);
                /* uint severity = */ ReadHexUint(ref position, limit_pos);
                uint systemSeverity = ReadHexUint(ref position, limit_pos);
                /* uint binary_len = */ ReadHexUint(ref position, limit_pos);
                /* common header end */

                /* dynamic header */
                var systemSummary = ReadString(ref position, limit_pos);
                /* dynamic header end */

                DataRow row = DataTable.NewRow();
                row[DateColumn] = ToDateTime(timestamp);
                // Converted by ConvertSystemSeverity, so 0 shows as Information.
                row["Severity"] = ConvertSystemSeverity(systemSeverity);
                row["Summary"] = systemSummary;
                DataTable.Rows.Add(row);
                // Makes the next record start at this record's start plus record_length, even if
                // trailing bytes were not read.
                position = limit_pos;
            }
            catch (Exception ex)
            {
                // Any read error is logged, invalidates the log and is rethrown as
                // FormatException, which stops UpdateDataTable for this buffer.
                LogFile.Current.Write(ex);
                IsValid = false;
                throw new FormatException(@"Error reading logfile: " + ex.Message, ex);
            }
        }
    }
}
