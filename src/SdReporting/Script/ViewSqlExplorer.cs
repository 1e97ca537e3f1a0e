/*
 * SQL explorer view naming a database provider; neither constructor sets ViewType, so it keeps its
 * default.
 */
using Diag.Database.Models.DalreLin;

namespace Diag.Script
{
    public class ViewSqlExplorer : View
    {
        public string DbProviderName { get; set; }

        public ViewSqlExplorer() {
        }

        public ViewSqlExplorer(string dbProviderName) { 
            DbProviderName = dbProviderName;
        }
    }
}
