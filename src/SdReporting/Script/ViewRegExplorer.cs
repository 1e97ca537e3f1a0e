/*
 * Explorer view of type RegExplorer; '%' mappings in ExplorerPath are expanded along with Path.
 */
using Diag.Database.Models.DalreLin;

namespace Diag.Script
{
    public class ViewRegExplorer : ViewExplorer
    {
        public ViewRegExplorer() : base(SdViewType.RegExplorer) { }
        public ViewRegExplorer(string path, string explorerPath) : base(path, SdViewType.RegExplorer, explorerPath) { }
    }
}
