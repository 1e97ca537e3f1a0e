/*
 * Copies a DbTable into a new DataTable, one column per DbColumn and one row per DbRow, keeping
 * their order.
 */
using Seltabex.Database;
using System.Data;
using Diag.Database;

namespace Diag.Lib
{
    public static class DbExtensions
    {
        public static DataTable Convert(this DbTable dbTable, string dataTableName)
        {
            DataTable dataTable = new DataTable(dataTableName);
            foreach (DbColumn dbColumn in dbTable.DbColumns)
            {
                // A column with no DbType becomes a string column.
                Type dataType = dbColumn.DbType ?? typeof(string);
                // The header names the column when it is present, otherwise the property name
                // does. Two columns ending up with the same name make Columns.Add throw.
                string name = dbColumn.Header.IsNullOrEmpty() ? dbColumn.PropertyName : dbColumn.Header;
                dataTable.Columns.Add(new DataColumn(name, dataType));
            }

            int countOfColumns = dbTable.DbColumns.Count;
            foreach (DbRow dbRow in dbTable.DbRows)
            {
                DataRow row = dataTable.NewRow();
                for (int i = 0; i < countOfColumns; i++)
                {
                    // Values are copied by position, so each DbRow.Row must hold at least as many
                    // entries as there are columns.
                    row[i] = dbRow.Row[i]!;
                }

                dataTable.Rows.Add(row);
            }
            return dataTable;
        }
    }
}
