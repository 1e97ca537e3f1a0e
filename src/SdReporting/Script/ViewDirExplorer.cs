/*
 * Explorer view of type DirExplorer; the parameterless form leaves Path and ExplorerPath unset.
 */
using Diag.Database.Models.DalreLin;

namespace Diag.Script
{
    public class ViewDirExplorer : ViewExplorer
    {
        public ViewDirExplorer() : base(SdViewType.DirExplorer) { }
        public ViewDirExplorer(string path, string explorerPath) : base(path, SdViewType.DirExplorer, explorerPath) { }
    }
}
