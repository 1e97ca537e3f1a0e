/*
 * Explorer view of type CcDbExplorer, built only from a path and an explorer path.
 */
using Diag.Database.Models.DalreLin;

namespace Diag.Script
{
    public class ViewCcDbExplorer : ViewExplorer
    {
        public ViewCcDbExplorer(string path, string explorerPath) : base(path, SdViewType.CcDbExplorer, explorerPath ) { }
    }
}
