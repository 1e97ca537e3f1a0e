/*
 * Holds one parsed log line: timestamp, type, severity, description, and a single CSV string of
 * its field values built with CsvWriter.ToCSV. Severity and description start empty in every
 * constructor.
 */
using Diag.Lib;
using System;
using System.Collections.Generic;

namespace Diag.Ui.CustomControls.Parser.SepAgent
{
    public class SyLogEntry
    {
        public DateTime Timestamp { get; set; }
        public string LogType { get; set; }
        public string Severity { get; set; }
        public string Description { get; set; }
        public string Fields { get; set; }

        public SyLogEntry(
            DateTime timestamp,
            string log_type,
            ICollection<string> field_values)
        {
            Timestamp = timestamp;
            LogType = log_type;
            Severity = "";
            Description = "";
            Fields = CsvWriter.ToCSV(field_values);
        }
        /// <summary>
        /// The params array is passed on as an ICollection, so calls with separate strings and
        /// calls with a collection share one path.
        /// </summary>
        public SyLogEntry(DateTime timestamp, string log_type, params string[] field_values)
            : this(timestamp, log_type, (ICollection<string>)field_values)
        {
        }
        public SyLogEntry()
        {
            Timestamp = System.DateTime.MinValue;
            LogType = "";
            Severity = "";
            Description = "";
            Fields = "";
        }
    }
}
