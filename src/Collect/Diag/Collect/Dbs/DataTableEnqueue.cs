using Diag.Collect.Ipc.Jdbc;
using Diag.Collect.Lib;
using Diag.Database;

using System;
using System.Data;
using System.Linq;

namespace Diag.Collect.Dbs
{
    /// <summary>
    /// Writes a whole DataTable (as DbJdbc.ExecuteRows returns it) to the database, the way
    /// DbJdbc.ExecuteRowsStreaming writes streamed rows.
    /// </summary>
    public static class DataTableEnqueue
    {
        /// <summary>
        /// Queues one object of the realm model dbType per row, built through the model's cache
        /// (GetMethodInfoForCreate, as streamed rows are). A column fills the property of
        /// the same name; other columns and DBNull cells are skipped. With convertValues each cell
        /// is converted to the property's type (Oracle numbers arrive as decimal where the model
        /// holds int); without it cells are set as they stand.
        /// </summary>
        public static void Enqueue(this DataTable dt, ISdCmdLogInfo sdCmdLogInfo, Type dbType, bool convertValues)
        {
            var createMi = dbType.GetMethodInfoForCreate();
            var pi = createMi.ReturnType.GetProperties().ToList();
            var propertyInfos = dt.Columns.Cast<DataColumn>().Select(dataColumn => dataColumn.FindPropertyInfo(pi)).ToArray();

            foreach (DataRow row in dt.Rows)
            {
                var obj = (IRealmObjectCache)createMi.Invoke(null, null);
                for (var column = 0; column < propertyInfos.Length; column++)
                {
                    var propertyInfo = propertyInfos[column];
                    var columnValue = row[column];
                    if (propertyInfo == null || columnValue is DBNull) continue;

                    // ConvertColumn logs a cell it cannot convert and gives DBNull: that property
                    // keeps its default.
                    var value = convertValues ? JdbcDataRow.ConvertColumn(columnValue.ToString(), propertyInfo.PropertyType) : columnValue;
                    if (value is DBNull) continue;
                    propertyInfo.SetValue(obj, value);
                }
                sdCmdLogInfo.Enqueue(obj);
            }
        }
    }
}
