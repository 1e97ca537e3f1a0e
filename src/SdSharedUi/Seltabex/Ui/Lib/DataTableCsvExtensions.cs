/*
 * Writes a DataTable to a UTF-8 CSV file: a header row of column names, then one row per DataRow,
 * each cell sent through CsvWriter.
 */
using System.Data;
using System.IO;
using System.Text;
using Diag.Lib;

namespace Seltabex.Ui.Lib {
	public static class DataTableCsvExtensions {
		public static void ExportToCsv(this DataTable dataTable, string filePath) {
			// A null table returns before the file is opened, so no file is created or truncated.
			if(dataTable == null)
				return;

			// The false argument overwrites an existing file.
			using(StreamWriter sw = new StreamWriter(filePath, false, Encoding.UTF8)) {
				CsvWriter csv = new CsvWriter(sw, true);

				//write header
				int  columnCount = dataTable.Columns.Count;
				var  columns     = new string[columnCount];
				for(int i = 0;i < columnCount;i++) {
					columns[i] = dataTable.Columns[i].ColumnName;
				}
				csv.WriteRow(columns);

				//write data
				var rows = new string[columnCount];
				// One buffer is reused for every row; a DBNull cell becomes an empty string
				// through ToString.
				foreach(DataRow row in dataTable.Rows) {
					for(int i = 0;i < columnCount;i++) {
						rows[i] = row[i].ToString();
					}
					csv.WriteRow(rows);
				}
			}
		}
	}
}
