/*
 * Abstract base for the data shown when a tree node is selected: it keeps the UserData, while
 * subclasses supply ViewPath and build the DataTable.
 */
using System.Data;
using Diag.Database;

namespace Diag.Ui.CustomControls
{
    public abstract class ExpTreeDetail : ICreateDataTable
    {
        protected UserData UserData { get; }
        public bool HasEncryptedColumns { get; }

        protected ExpTreeDetail(UserData userData)
        {
            UserData = userData;
        }

        public abstract string ViewPath { get; }
        public abstract DataTable CreateDataTable(string name);
    }
}
