using System;
using System.Data;
using System.IO;

using Diag.Lib;

using static Diag.Ui.CustomControls.Parser.SepAgent.AvEvents;
using EventId = Diag.Ui.CustomControls.Parser.SepAgent.AvEvents.EventId;

namespace Diag.Ui.CustomControls.Parser.SepAgent
{
    /// <summary>
    /// Parser for SEP Logs (Threat Logs)
    /// </summary>
    /// <remarks>
    /// Implementation was taken from a DLL with a couple corrections, mainly in the parsing of the exact timestamp.
    /// Like the Application and System Logs, these logs don't end with a zero.
    /// </remarks>
    public class ThreatLog : AvLogs
    {
        /// <summary>
        /// Only the shared tokenizer is handed to the base class; Parse reads each record's fields
        /// from it in turn.
        /// </summary>
        public ThreatLog(SdStringTokenizer tokenizer) : base(tokenizer) { }

        /// <summary>
        /// Columns are added in display order, so that order differs from the order fields are read
        /// in Parse.
        /// </summary>
        public override void CreateDataTable(string name)
        {
            DataTable = new DataTable(name);
            DataTable.Columns.Add(SdDataColumn.Create(typeof(DateTime), "Date", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Filename", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Risk", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Action", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "RiskType", "Risk Type", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "LoggedBy", "Logged By", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "OriginalLocation", "Original Location", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Computer", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "User", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Status", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "CurrentLocation", "Current Location", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "PrimaryAction", "Primary Action", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "SecondaryAction", "Secondary Action", true));
            DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "ActionDescription", "Action Description", true));
        }

        public override void Parse(DateTime date, string eventIdStr, string logTypeStr, EventId eventId)
        {
            // Every field below is read in file order from the tokenizer, so reordering these
            // statements shifts values into the wrong columns.
            var row = DataTable.NewRow();
            row["Date"] = date;

            // The first field is read and discarded; it still has to be consumed to reach the
            // logger field.
            var tokens = Tokenizer.NextToken(",");
            row["LoggedBy"] = ConvertLogger(Tokenizer.NextToken(","));
            row["Computer"] = Tokenizer.NextToken(",");
            row["User"] = Tokenizer.NextToken(",");
            row["Risk"] = Tokenizer.NextToken(",");

            // One field carries both the folder and the file name; Path splits it into the
            // Original Location and Filename columns.
            var s = Tokenizer.NextToken(","); // this string (this.tokenizer.NextToken) contains the path and filename
            var filePath = Path.GetDirectoryName(s);
            var filename = Path.GetFileName(s);

            row["Filename"] = filename;
            row["OriginalLocation"] = filePath;

            // All three action columns go through the same conversion with the flag false.
            row["Action"] = ConvertAction(Tokenizer.NextToken(","), false);
            row["PrimaryAction"] = ConvertAction(Tokenizer.NextToken(","), false);
            row["SecondaryAction"] = ConvertAction(Tokenizer.NextToken(","), false);
            // The action description is not shown, since this is not available in the avd (advanced disk) file

            row["RiskType"] = ConvertVirusType(Tokenizer.NextToken(","));
            // The row joins the table only after every field has been read, so an exception from
            // the tokenizer leaves no partial row.
            DataTable.Rows.Add(row);
        }
    }
}
