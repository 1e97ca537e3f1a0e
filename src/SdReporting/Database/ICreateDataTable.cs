/*
 * Builds a named DataTable and exposes a view path and an encrypted-columns flag.
 */
using System.Data;

namespace Diag.Database
{
    public interface ICreateDataTable
    {
        DataTable CreateDataTable(string name);

        string ViewPath { get; }

        bool HasEncryptedColumns { get; }
    }
}
