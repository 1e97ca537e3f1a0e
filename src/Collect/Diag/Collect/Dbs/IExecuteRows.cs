/*
 * Contract for running an SQL string and getting its result rows as a DataTable.
 */
using System.Data;

namespace Diag.Collect.Dbs
{
    public interface IExecuteRows
    {
        DataTable ExecuteRows(string sql);
    }
}
