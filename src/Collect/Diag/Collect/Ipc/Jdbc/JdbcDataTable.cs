/*
 * Turns a column list and string rows from the client into a DataTable named fromJava. Each column
 * is typed from its JdbcDataTableColumn, and every cell is converted to that type.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace Diag.Collect.Ipc.Jdbc
{
    public class JdbcDataTable
    {
        public List<JdbcDataTableColumn> Columns;
        public List<JdbcDataRow> Rows;

        internal DataTable CreateDataTable()
        {
            var dataTable = new DataTable("fromJava");
            foreach (var column in Columns)
            {
                try
                {
                    dataTable.Columns.Add(column.Create());
                }
                catch (System.Exception)
                {
                    // A failed add, such as a duplicate name, is retried once with 1 appended, so
                    // a second ID column becomes ID1. The rename also changes the entry in
                    // Columns, and a second failure is rethrown.
                    try
                    {
                        column.Name = column.Name + "1";
                        dataTable.Columns.Add(column.Create());
                    }
                    catch (System.Exception)
                    {
                        var ex = new System.Text.StringBuilder();
                        foreach (var col in Columns)
                        {
                            ex.AppendDelimited(col.Name, ",");
                        }
                        var x = $"Rows.count: {Rows.Count} Columns: {ex}";
                        throw;
                    }
                }
            }
            foreach (var row in Rows)
            {
                // Each row needs at least as many cells as there are columns, since cells are read
                // by column index.
                dataTable.Rows.Add(row.Create(dataTable.Columns, dataTable.NewRow()));
            }
            return dataTable;
        }
    }
}
