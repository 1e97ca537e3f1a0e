/*
 * Data grid view holding an optional DbQuery and a flag for encrypted columns. The path-only
 * constructor leaves DbQuery null.
 */
using Diag.Database;
using Diag.Database.Models.DalreLin;

namespace Diag.Script
{
    public class ViewDbDataGrid : View
    {
        public DbQuery DbQuery { get; set; }
        public bool    HasEncryptedColumns { get; set; }

        public ViewDbDataGrid() { ViewType = SdViewType.DbDataGrid; }

        public ViewDbDataGrid(string path) : this(path, null) {}

        public ViewDbDataGrid(string path, DbQuery dbQuery) : base(path, SdViewType.DbDataGrid) {
            DbQuery = dbQuery;
        }
    }
}
