using Diag.Database.Models.DalreLin;

namespace Diag.Script
{
    using System;

    public class ViewExplorer : View
    {
        public string ExplorerPath { get; set; }
        public ViewExplorer() {}
        public ViewExplorer(SdViewType viewType) : base(viewType) {}

        public ViewExplorer(string path, SdViewType viewType, string explorerPath) : base(path, viewType) {
            ExplorerPath = explorerPath;
        }

        /// <summary>
        /// Path is expanded only when ExplorerPath holds a '%' mapping; if ExplorerPath is empty or
        /// unmapped, a mapped Path is left as is.
        /// </summary>
        protected override void OnAsSdView(ISdFile sdFile) {
            if (System.ExtensionMethods.IsNullOrEmpty(ExplorerPath) || !ExplorerPath.Contains("%")) {
                return;
            }
            ExplorerPath = GetMappedPath(ExplorerPath, sdFile);
            // The base call expands Path once ExplorerPath has been expanded.
            base.OnAsSdView(sdFile);
        }
    }
}
