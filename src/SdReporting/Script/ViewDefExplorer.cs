/*
 * Explorer view of type DefExplorer that also stores a product short name as a string. The
 * constructors differ only in whether a path and an explorer path are given. Without them
 * ExplorerPath stays null, so only the base Path expansion applies.
 */
using Diag.Database.Models.DalreLin;

namespace Diag.Script
{
    public class ViewDefExplorer : ViewExplorer
    {
        public string ProductShortNameStr { get; set; }
        public ViewDefExplorer() : base(SdViewType.DefExplorer) { }
        public ViewDefExplorer(string productShortNameStr) : base(SdViewType.DefExplorer) {
            ProductShortNameStr  = productShortNameStr;
        }
        public ViewDefExplorer(string path, string explorerPath, string productShortNameStr) : base(path, SdViewType.DefExplorer, explorerPath) {
            ProductShortNameStr = productShortNameStr;
        }
    }
}
