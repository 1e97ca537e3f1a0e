/*
 * Ties a grid view definition to a database config and a decryption key, so CreateDataTable can
 * ask the view's query to build a named DataTable from all three. The view path and
 * encrypted-column flag are read straight from the view.
 */
using System.Data;
using Diag.Script;

namespace Diag.Database
{
  public sealed class DbDataTable : ICreateDataTable
  {
    private readonly ViewDbDataGrid _viewDbDataGrid;
    private readonly IDbConfig _dbConfig;
    private readonly DecryptionKey _decryptionKey;

    public string ViewPath => _viewDbDataGrid.Path;

    public bool HasEncryptedColumns => _viewDbDataGrid.HasEncryptedColumns;

    public DbDataTable(IDbConfig dbConfig, DecryptionKey decryptionKey, ViewDbDataGrid viewDbDataGrid)
    {
      _viewDbDataGrid = viewDbDataGrid;
      _decryptionKey = decryptionKey;
      _dbConfig = dbConfig;
    }

    public DataTable CreateDataTable(string name)
    {
      return _viewDbDataGrid.DbQuery.CreateDataTable(_dbConfig, _decryptionKey, name);
    }
  }
}
