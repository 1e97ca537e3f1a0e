/*
 * Turns one process-type binary log record into a row with a date, a severity and a message.
 * CreateDataTable adds only the Severity and Message columns to the common ones. AddNextLogEntry
 * reads the whole record in fixed field order, fills those columns and moves the offset to the
 * next record. SeverityType groups raw severity numbers into four named levels for display.
 */
using Diag.Lib;
using Diag.Script;
using System;

namespace Diag.Ui.CustomControls.Parser.SepAgent
{
  internal class ProcessSylog : SyLog
  {
    #region Constructor

    public ProcessSylog(ProductName.ProductShortName productShortName) : base(productShortName)
    {
    }

    #endregion Constructor

    #region Properties

    protected override LogType ExpectedLogType
    {
      get { return LogType.Process; }
    }

    #endregion Properties

    #region Methods

    public override void CreateDataTable(string name)
    {
      CreateCommonDataTable(name);
      DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Severity", true));
      DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Message", true));
    }

    protected override void AddNextLogEntry(ref long position)
    {
      try
      {
        long start = position;
        // As in the packet log, the length field is read within position + 9 and measured from the
        // record start, so start + length is the next record's offset.
        uint logEntryLen = ReadHexUint(ref position, position + 9);

        long logEntryEnd = start + logEntryLen;

        // Most of these fields are read only to move position past them. Their order must match
        // the record layout, and processIntegrity is the last field consumed before the jump to
        // logEntryEnd.
        ulong logTime = ReadHexUlong(ref position, logEntryEnd);
        uint computerName = ReadHexUint(ref position, logEntryEnd);
        uint eventSeverity = ReadHexUint(ref position, logEntryEnd);
        uint action = ReadHexUint(ref position, logEntryEnd);
        uint pid = ReadHexUint(ref position, logEntryEnd);
        string exe = ReadString(ref position, logEntryEnd);
        string cmdLine = ReadString(ref position, logEntryEnd);
        ulong vBinID = ReadHexUlong(ref position, logEntryEnd);
        ulong fingerPrint = ReadHexUlong(ref position, logEntryEnd);
        ulong parentID = ReadHexUlong(ref position, logEntryEnd);
        string ruleName = ReadString(ref position, logEntryEnd);
        uint lineNum = ReadHexUint(ref position, logEntryEnd);
        string reportContext = ReadString(ref position, logEntryEnd);
        ulong ruleHash = ReadHexUlong(ref position, logEntryEnd);
        string sha1 = ReadString(ref position, logEntryEnd);
        string content = ReadString(ref position, logEntryEnd);
        string url = ReadString(ref position, logEntryEnd);
        string sourceUrl = ReadString(ref position, logEntryEnd);
        string referrer = ReadString(ref position, logEntryEnd);

        uint processIntegrity = ReadHexUint(ref position, logEntryEnd);

        System.Data.DataRow row = DataTable.NewRow();
        row[DateColumn] = ToDateTime(logTime);
        row["Severity"] = SeverityType(eventSeverity);
        // The message joins the executable name and the rule name, so exe "app.exe" and rule "R1"
        // give app.exe based on rule 'R1'.
        row["Message"] = exe + " based on rule '" + ruleName + "'";
        DataTable.Rows.Add(row);

        position = logEntryEnd;
      }
      catch (Exception ex)
      {
        LogFile.Current.Write(ex);
        // On any failure the parser is marked invalid and a FormatException wrapping the cause is
        // thrown to the caller.
        IsValid = false;
        throw new FormatException("Error reading logfile: " + ex.Message, ex);
      }
    }

    /// <summary>
    /// Severity values come in bands of four: 0–3 Critical, 4–7 Major, 8–11 Minor and 12–15 Info.
    /// For example, 9 gives Minor, and a value outside 0–15, such as 20, is returned as its number
    /// "20".
    /// </summary>
    private string SeverityType(uint severity)
    {
      switch (severity)
      {
        case 0: case 1:case 2: case 3:
          return "Critical";

        case 4: case 5: case 6: case 7:
          return "Major";

        case 8: case 9: case 10: case 11:
          return "Minor";

        case 12: case 13: case 14: case 15:
          return "Info";

        default:
          return severity.ToString();
      }
    }

    /// <summary>
    /// Maps action codes 0–4 to words; any other code is returned as its decimal text, so 7 becomes
    /// "7".
    /// </summary>
    private string ActionType(uint action)
    {
      switch (action)
      {
        case 0: return "Allow";
        case 1: return "Block";
        case 2: return "Ask";
        case 3: return "Continue";
        case 4: return "Terminate";

        default:
          return action.ToString();
      }
    }

    #endregion Methods
  }
}
