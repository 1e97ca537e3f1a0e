/*
 * Builds a DataTable of agent antivirus log entries for a log viewer. AvLogParser claims views
 * whose log type is one of six antivirus types and reads every line of every archive in the view's
 * sources. It decodes the leading date and event fields itself, filters by log type, and passes
 * the rest of the line to an AvLogs object made by AvLogs.Create. AvLog, a subclass of AvLogs,
 * defines eight grid columns and reads the remaining comma-separated fields from the same
 * tokenizer. The order of NextToken calls across both classes must therefore follow the field
 * order of the line.
 */
using System;
using Diag.Lib;
using System.Data;
using Diag.Script;

namespace Diag.Ui.CustomControls.Parser.SepAgent
{
    public class AvLog : AvLogs
    {
        public AvLog(SdStringTokenizer tokenizer) : base(tokenizer)
        {
        }

        /// <summary>
        /// Parse writes each row by these column names, so renaming a column here needs the same
        /// change there.
        /// </summary>
        public override void CreateDataTable(string name)
        {
            DataTable = new DataTable(name);
            DataTable.Columns.Add(SdDataColumn.Create(typeof(DateTime),      "Date",   true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "LogType", "Log Type", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Event",  true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Category", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "LoggedBy", "Logged By", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Computer", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "User", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Description", true));
        }

        /// <summary>
        /// The caller must already have taken the date and event-id fields from the tokenizer. The
        /// next five reads take category, logger, computer, user and description, in that order.
        /// </summary>
        public override void Parse(DateTime date, string eventIdStr, string logTypeStr, AvEvents.EventId eventId)
        {
            var row = DataTable.NewRow();

            row["Date"] = date;
            row["LogType"] = logTypeStr;
            row["Event"] = eventIdStr;
            row["Category"] = AvEvents.ConvertCategory(Tokenizer.NextToken(","));
            row["LoggedBy"] = AvEvents.ConvertLogger(Tokenizer.NextToken(","));
            row["Computer"] = Tokenizer.NextToken(",");
            row["User"] = Tokenizer.NextToken(",");
            row["Description"] = Tokenizer.NextToken(",", 8);

            DataTable.Rows.Add(row);
        }
    }


    public class AvLogParser : LogFileParser
    {
        public AvLogParser() {}

        public AvLogParser(UserData userData, ViewLogFiles viewLogFiles) : base(userData, viewLogFiles)
        { }
        /// <summary>
        /// Returns true only for agent logs whose LogType text parses to Av, Scan, Risk, Threat,
        /// SystemVirus or SystemPtp. Enum.TryParse also accepts the numeric form of these values.
        /// </summary>
        public override bool IsParser(ViewLogFiles viewLogFiles)
        {
            if (!IsSepAgentLog(viewLogFiles.ProductShortName))
                return false;

            if (!Enum.TryParse<Script.SepAgentLog.LogType>(viewLogFiles.LogType, out var logTypeEnum))
                return false;

            switch (logTypeEnum)
            {
                case Script.SepAgentLog.LogType.Av:
                case Script.SepAgentLog.LogType.Scan:
                case Script.SepAgentLog.LogType.Risk:
                case Script.SepAgentLog.LogType.Threat:
                case Script.SepAgentLog.LogType.SystemVirus:
                case Script.SepAgentLog.LogType.SystemPtp:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Errors are contained at three levels. A bad line is logged and skipped, a failing
        /// archive is logged and the next one is read, and a failure outside the loops returns an
        /// empty DataTable.
        /// </summary>
        public override DataTable CreateDataTable(string name)
        {
            try
            {
                Script.SepAgentLog.LogType viewLogType;
                // viewLogType selects the AvLogs object to create and is also the filter that
                // IsDisplayed applies to every line.
                Enum.TryParse<Script.SepAgentLog.LogType>(ViewLogFiles.LogType, out viewLogType);

                // One tokenizer is reused for every line and shared with avLog, which reads the
                // remaining fields of the current line from it.
                var tokenizer = new SdStringTokenizer();
                var avLog = AvLogs.Create(name, viewLogType, tokenizer);
                foreach(var source in ViewLogFiles.Sources) 
                {
                    var sdArchive = source.GetSdArchive(UserData);

                    foreach (var archive in sdArchive)
                    {
                        try
                        {
                            if (archive == null)
                                continue;

                            var content = UserData.ArchiveReader.Read(archive.ArchivePath, true);
                            // RemoveEmptyEntries drops blank lines, so they never reach the
                            // tokenizer.
                            var lines = content.SplitOnNewLine(StringSplitOptions.RemoveEmptyEntries);
                            foreach (var line in lines)
                            {
                                try
                                {
                                    tokenizer.Init(line);
                                    // The date and event id must be read here, in that order,
                                    // before avLog.Parse reads the rest of the line.
                                    var date = ToDate(tokenizer.NextToken(","));
                                    (var eventText, var logTypeText, var eventIdEnum, var logType) = AvEvents.ConvertEventId(tokenizer.NextToken(","));
                                    // Filtering comes after the event lookup because a line's log
                                    // type comes from its event id's table entry.
                                    if (!IsDisplayed(viewLogType, logType))
                                        continue;

                                    avLog.Parse(date, eventText, logTypeText, eventIdEnum);
                                }
                                catch (Exception ex)
                                {
                                    LogFile.Current.Write(ex);
                                }
                            }
                        } 
                        catch (Exception ex)
                        {
                            LogFile.Current.Write(ex);
                        }
                    }
                }

                return avLog?.DataTable;
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                return new DataTable();
            }
        }

        /// <summary>
        /// The Av view shows every line. Any other view shows only lines whose event maps to that
        /// same type, so events mapped to Nothing and unknown ids appear only under Av.
        /// </summary>
        private bool IsDisplayed(Script.SepAgentLog.LogType logType, Script.SepAgentLog.LogType lineClientLogType)
        {
            if (logType == Script.SepAgentLog.LogType.Av)
                return true;

            return logType == lineClientLogType;
        }

        public override LogFileParser Create(UserData userData, ViewLogFiles viewLogFiles)
        {
            return new AvLogParser(userData, viewLogFiles);
        }

        /// <summary>
        /// Decodes a hex field of six bytes: year offset from 1970, zero-based month, day, hour,
        /// minute and second, as local time. A year byte of 30 gives 1970 + 30 = 2000, and a month
        /// byte of 0 gives month 1.
        /// </summary>
        private DateTime ToDate(string value)
        {
            try
            {
                var sequence = SdConvert.HexToBytes(value);
                // Any length other than six gives DateTime.MinValue. Out-of-range parts, such as a
                // month byte of 12, make the DateTime constructor throw, and the catch also turns
                // that into MinValue.
                if (sequence != null && sequence.Length != 6)
                    return DateTime.MinValue;

                if (sequence != null)
                    return new DateTime(1970 + sequence[0], sequence[1] + 1, sequence[2], sequence[3], sequence[4], sequence[5], DateTimeKind.Local);

                return DateTime.MinValue;
            }
            catch
            {
                return DateTime.MinValue;
            }
        }
    }
}
