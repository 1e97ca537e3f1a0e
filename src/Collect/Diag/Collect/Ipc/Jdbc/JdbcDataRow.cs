using System;
using System.Collections.Generic;
using System.Data;
using Diag.Lib;

namespace Diag.Collect.Ipc.Jdbc
{
    public class JdbcDataRow
    {
        // although the JSON is passed in as an object array of rows with array items,
        //   the object array is too large when there are 200,000 rows of cells plus plus object overhead for each row and each cell
        // so passing one row at a time as a string array of cells (from 200,000 rows of JSON data)
        public List<string> Columns;

        /// <summary>
        /// Expects Columns to have at least columns.Count entries. Extra cells are ignored.
        /// </summary>
        internal DataRow Create(DataColumnCollection columns, DataRow dataRow)
        {
            for (var i = 0; i < columns.Count; i++)
            {
                dataRow[i] = ConvertColumn(Columns[i], columns[i].DataType);
            }
            return dataRow;
        }

        /// <summary>
        /// Any cell that fails to convert becomes DBNull. String columns keep empty and null values
        /// as they are.
        /// </summary>
        internal static object ConvertColumn(string value, Type dataType)
        {
            try
            {
                if (dataType == typeof(string))
                {
                    return value;
                }
                else if (value.IsNullOrEmpty())
                {
                    return DBNull.Value;
                }
                else if (dataType == typeof(DateTime))
                {
                    value = FixDateTime(value);
                }
                else if (dataType == typeof(DateTimeOffset))
                // SmProc (SmAudit?) uses TZ in datetime but insists it doesn't -
                //   need to fix this later so TZ is either usable or removed at source (felt TZ wasn't useful so keeping it out)
                {
                    // If parsing fails, the call falls through to ChangeType, and the exception it
                    // throws there makes the cell DBNull.
                    if (DateTimeOffset.TryParse(value, out var date_time_offset)) return date_time_offset;
                }
                return System.Convert.ChangeType(value, dataType);
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                return DBNull.Value;
            }
        }

        /// <summary>
        /// Drops everything from the first '.', so "10:06:44.0" becomes "10:06:44".
        /// </summary>
        private static string FixDateTime(string value)
        {
            // some Sm* code uses dates with ms dating from 2008-09-21 10:06:44.0 so fix for bug in Java's Oracle drivers
            //   - better to fix this in the drivers, but this hack will do for now
            if (value != null && value.Contains("."))
            {
                return value.Substring(0, value.IndexOf(".", StringComparison.OrdinalIgnoreCase));
            }
            return value;
        }
    }
}
