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
        /// ExplorerPath is expanded only when it holds a '%' mapping; Path is expanded by the base
        /// in every case.
        /// </summary>
        protected override void OnAsSdView(ISdFile sdFile) {
            if (System.ExtensionMethods.IsNullOrEmpty(ExplorerPath) || !ExplorerPath.Contains("%")) {
                base.OnAsSdView(sdFile);
                return;
            }
            ExplorerPath = GetMappedPath(ExplorerPath, sdFile);
            // The base call expands Path once ExplorerPath has been expanded.
            base.OnAsSdView(sdFile);
        }
    }
}
