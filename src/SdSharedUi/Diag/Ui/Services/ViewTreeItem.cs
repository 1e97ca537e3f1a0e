using System;
using System.Collections.Generic;
using System.Linq;
using Diag.Database.Models.DalreLin;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.Services
{
    /// <summary>
    /// A node of the viewer's tree. A leaf holds the SdView that opens as a tab; a folder node (one
    /// part of the views' backslash-separated paths) has no SdView and holds its children in Items.
    /// </summary>
    public class ViewTreeItem : ReactiveObject
    {
        public ViewTreeItem(string title, SdView sdView)
        {
            Title = title;
            SdView = sdView;
        }

        public string Title { get; }

        public SdView SdView { get; }

        public List<ViewTreeItem> Items { get; } = new List<ViewTreeItem>();

        [Reactive]
        public bool IsExpanded { get; set; }

        /// <summary>
        /// Builds the tree of the views from their paths, e.g. "Os\Event Viewer\All" gives the folders
        /// "Os" and "Event Viewer" and the leaf "All". Children keep the input order; the top-level
        /// nodes are returned.
        /// </summary>
        public static IEnumerable<ViewTreeItem> CreateList(IEnumerable<SdView> sdViews)
        {
            var roots = new List<ViewTreeItem>();
            foreach (var sdView in sdViews)
            {
                if (string.IsNullOrEmpty(sdView.Path))
                    continue;

                var parts = sdView.Path.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0)
                    continue;

                var level = roots;
                for (var i = 0; i < parts.Length - 1; i++)
                {
                    var folder = level.FirstOrDefault(p => p.SdView == null && p.Title == parts[i]);
                    if (folder == null)
                    {
                        folder = new ViewTreeItem(parts[i], null);
                        level.Add(folder);
                    }

                    level = folder.Items;
                }

                // A clone, because the reader that owns sdView is disposed once the tree is built.
                level.Add(new ViewTreeItem(parts[parts.Length - 1], sdView.Clone()));
            }

            return roots;
        }

        public override string ToString()
        {
            return Title;
        }
    }
}
