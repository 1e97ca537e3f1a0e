/*
 * Builds a table of scans from start and stop events, one row per scan ID. Parse receives each
 * event and reads the rest of the line from the shared tokenizer. A start event adds a row marked
 * as scanning. A stop event completes the row with the same scan ID, or adds a finished row of its
 * own when no row matches. Events of any other kind add nothing and leave the tokenizer untouched.
 */
using Diag.Lib;
using Diag.Script;
using System;
using System.Data;

namespace Diag.Ui.CustomControls.Parser.SepAgent
{
  public class ScanLog : AvLogs
  {
    public ScanLog(SdStringTokenizer tokenizer) : base(tokenizer)
    {
    }

    public override void CreateDataTable(string name)
    {
      DataTable = new DataTable(name);
      DataTable.Columns.Add(SdDataColumn.Create(typeof(DateTime), "Started", "Started On", true));
      DataTable.Columns.Add(SdDataColumn.Create(typeof(DateTime), "Completed", true));
      DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "LoggedBy", "Logged By", true));
      DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "ScanType", "Scan Type", true));
      DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Computer", true));
      DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Status", true));
      DataTable.Columns.Add(SdDataColumn.Create(typeof(int), "Total", "Total Files", true));
      DataTable.Columns.Add(SdDataColumn.Create(typeof(int), "Infected", true));
      DataTable.Columns.Add(SdDataColumn.Create(typeof(int), "Trusted", true));
      // ScanId is made the primary key on the next line, which lets ParseScanStop find the
      // matching start row with Rows.Find.
      DataTable.Columns.Add(SdDataColumn.Create(typeof(long), "ScanId", "ScanId", false));
      DataTable.PrimaryKey = new DataColumn[] { DataTable.Columns["ScanId"] };
    }

    public override void Parse(DateTime date, string eventIdStr, string logTypeStr, AvEvents.EventId eventId)
    {
      if (eventId == AvEvents.EventId.ScanStart)
        ParseScanStart(date);
      else if (eventId == AvEvents.EventId.ScanStop)
        ParseScanStop(date);
    }

    private void ParseScanStart(DateTime date)
    {
      var row = DataTable.NewRow();
      row["Started"] = date;
      // The first token is skipped and the next two give the logger and the computer. The scan ID
      // is then taken with NextToken's second argument set to 10.
      Tokenizer.NextToken(",");
      row["LoggedBy"] = AvEvents.ConvertLogger(Tokenizer.NextToken(","));
      row["Computer"] = Tokenizer.NextToken(",");

      if (long.TryParse(Tokenizer.NextToken(",", 10), out var scanId))
        row["ScanId"] = scanId;

      // The counts start at 0 until the stop event supplies them.
      row["Status"] = "Scanning...";
      row["Total"] = 0;
      row["Infected"] = 0;
      row["Trusted"] = 0;

      DataTable.Rows.Add(row);
    }

    private void ParseScanStop(DateTime date)
    {
      DataRow row = null;
      var isExisting = false;

      Tokenizer.NextToken(",");
      string loggedBy = AvEvents.ConvertLogger(Tokenizer.NextToken(","));

      string computer = Tokenizer.NextToken(",");

      // The description carries the counts read below, and it must be taken before the scan ID
      // token that follows it.
      string description = Tokenizer.NextToken(",", 9);

      // Find the matching DataRow
      string scanIdStr = Tokenizer.NextToken(",");
      if (long.TryParse(scanIdStr, out var scanId))
      {
        // Rows.Find searches the primary key, so only a row added earlier with the same scan ID is
        // updated in place.
        row = DataTable.Rows.Find(scanId);
        if (row != null)
          isExisting = true;
      }

      // Without a parsable ID or a matching start row, a fresh row is built, so a stop event whose
      // start was never seen still appears in the table.
      if (!isExisting)
        row = DataTable.NewRow();

      row["Completed"] = date;
      row["Status"] = "Scan Complete";
      row["Total"] = GetInt(description, "Scanned: ");
      row["Infected"] = GetInt(description, "Risks: ");
      row["Trusted"] = GetInt(description, "Skipped: ");

      // An existing row is already in the table and keeps its start data, so only the completion
      // fields above change.
      if (isExisting)
        return;

      row["LoggedBy"] = loggedBy;
      row["Computer"] = computer;
      if (long.TryParse(scanIdStr, out scanId))
        row["ScanId"] = scanId;

      DataTable.Rows.Add(row);
    }

    /// <summary>
    /// Reads the number that follows title in the description. BisectAt splits the text at title,
    /// and the first whitespace-separated word of its second part is taken, stripped of double
    /// quotes and parsed. With "Scanned: 150 Risks: 2" and title "Scanned: ", the result is 150. An
    /// empty remainder or a word that is not an integer gives 0.
    /// </summary>
    private int GetInt(string description, string title)
    {
      var subDescription = description.BisectAt(title, true).Item2;
      var parsedLine = subDescription.SplitOnWhitespace(StringSplitOptions.RemoveEmptyEntries);
      if (parsedLine.Length <= 0)
        return 0;

      if (!int.TryParse(parsedLine[0].Replace("\"", string.Empty), out var intValue))
        return 0;

      return intValue;
    }
  }
}
