/*
 * Drives one explorer view. It builds a single root node for its SdViewType and shows it in the
 * tree. For each selected node it sets Path, loads the node's children and swaps in a grid view
 * model built from the node's details. On first activation the root is added, expanded and
 * selected; then ExplorerPath is split into parts and the tree is walked one level per part,
 * expanding and selecting each match. Disposing releases the current grid view model.
 */
using Seltabex.Ui.CustomControls;
using Diag.Database;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using Diag.Database.Models.FileSystem;
using Diag.Database.Models.Sep;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using Diag.Script;
using Diag.Ui.Dialogs;
using Diag.Ui.Lib;
using Diag.Ui.Services;
using DynamicData;
using DynamicData.Binding;
using JetBrains.Annotations;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.CustomControls
{
    public class ExplorerVm : ViewModel, ISdDataGridVm, IDisposable
    {
        /// <summary>
        /// Bound to the tree and filled only through _treeViewItems, whose changes are copied in on
        /// the main thread.
        /// </summary>
        public IObservableCollection<ExpTreeItem> TreeViewItems { get; } = 
            new ObservableCollectionExtended<ExpTreeItem>();

        [Reactive]
        public GridLength ViewTreeColWidth { get; set; }
        [Reactive]
        public ExpTreeItem SelectedExpTreeItem { get; set; }
        [Reactive]
        public IObservableCollection<MenuItem> TreeViewMenuItems { get; set; }
        [Reactive]
        public ViewTreeItem SelectedViewTreeItem { get; set; }
        [Reactive]
        public SdDataGridVm SdDataGridVm { get; set; }
        public UserData UserData { get; }

        [Reactive]
        public DecryptUi DecryptUi { get; set; }

        [Reactive]
        public string Path { get; set; }

        private bool _disposed;

        private SdViewType _viewType;
        private ViewExplorer _viewExplorer;

        private SourceList<ExpTreeItem> _treeViewItems = new SourceList<ExpTreeItem>();

        public ExplorerVm(UserData userData, SdViewType viewType, ViewExplorer viewExplorer)
        {
            UserData = userData;
            _viewType = viewType;
            _viewExplorer = viewExplorer;

            DecryptUi = new DecryptUi(userData.DecryptionKey);

            // The grid starts without details until the first selection, made in AddTreeViewItems,
            // replaces it.
            SdDataGridVm = new SdDataGridVm(null);
        }

        protected override void OnActivated([NotNull] CompositeDisposable disposables)
        {
            // Returning once activated keeps the subscription and the root node from being added a
            // second time.
            if (HasBeenActivated)
            {
                return;
            }

            // AutoRefresh re-signals an item when one of its properties changes, and ObserveOn
            // moves each change to the main thread before it reaches the bound collection.
            _treeViewItems.Connect()
                .ObserveOn(RxApp.MainThreadScheduler)
                .AutoRefresh()
                .Bind(TreeViewItems)
                .Subscribe().DisposeWith(disposables);

            AddTreeViewItems();
        }

        public void OnSelectedViewTreeItemChanged([CanBeNull] object newValue)
        {
            // Null or non-ExpTreeItem values, as when the selection is cleared, change nothing;
            // each selection builds a new SdDataGridVm.
            if (newValue is ExpTreeItem treeItem)
            {
                Path = treeItem.Path;

                // Children are loaded here so the node can be expanded; FillChildItems returns
                // early in subclasses that have already loaded them.
                treeItem.FillChildItems(UserData);

                ExpTreeDetail expTreeDetail = treeItem.CreateDetails(UserData);
                SdDataGridVm = new SdDataGridVm(expTreeDetail, UserData);
            }
        }

        public void OnExpandedViewTreeItem(ExpTreeItem item)
        {
            if (item == null)
            {
                return;
            }

            item.FillChildItems(UserData);
        }

        private void AddTreeViewItems()
        {
            using (IDbReader dbReader = UserData.DbFile.GetDbReader())
            {
                ExpTreeItem expTreeItem = CreateExpTreeItem(dbReader, UserData);
                if (expTreeItem == null)
                {
                    return;
                }

                _treeViewItems.Add(expTreeItem);

                expTreeItem.IsExpanded = true;

                // Selecting the root first means Path and the grid are set even when ExplorerPath
                // is empty or none of its parts match.
                OnSelectedViewTreeItemChanged(expTreeItem);

                if (_viewExplorer.ExplorerPath.IsNullOrEmpty())
                {
                    return;
                }

                ExpTreeItem currItem = expTreeItem;
                // Each part must name a child of the item matched by the previous part, and the
                // walk stops at the first part with no match, leaving the deepest match selected.
                // Example: the parts C:\, Windows, System32 look for C:\ under the root, then
                // Windows under that, then System32.
                foreach (string pathPart in GetExplorerPathParts())
                {
                    ExpTreeItem? foundExpTreeItem = FindNextDir(currItem, pathPart);
                    if (foundExpTreeItem == null)
                    {
                        return;
                    }

                    currItem = foundExpTreeItem;
                }
            }
        }

        [CanBeNull]
        private ExpTreeItem CreateExpTreeItem(IDbReader dbReader, UserData userData)
        {
            // Each case returns a root already filled by FillTopLevel; Uninstall and any other
            // type reach the final null, so AddTreeViewItems adds no node.
            switch (_viewType)
            {
                case SdViewType.DefExplorer:
                    ViewDefExplorer? viewDefExplorer = _viewExplorer as ViewDefExplorer;
                    if (viewDefExplorer != null)
                    {
                        string? name = System.IO.Path.GetFileName(_viewExplorer.ExplorerPath);
                        return new DefExpTreeItem(
                            new FsDir
                            {
                                Name = name,
                                Path = _viewExplorer.ExplorerPath
                            }, viewDefExplorer.ProductShortNameStr).FillTopLevel(dbReader, userData);
                    }
                    else
                    {
                        // A DefExplorer view whose ViewExplorer is not a ViewDefExplorer shows
                        // this warning and yields no root.
                        SdMessageBox.Show("Unable to display Definitions", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    return null;

                case SdViewType.DirExplorer:
                    return new DirExpTreeItem(new FsDir { Name = "Computer" })
                        .FillTopLevel(dbReader, userData);

                case SdViewType.CcDbExplorer:
                    // For this view the grid data is flagged as encrypted, and the decryption
                    // service is called with the user data before the root is read.
                    DecryptUi.IsDisplayedDataEncrypted = true;
                    DecryptUi.DecryptionService(userData);
                    return new CcDbExpTreeItem(new SepAgentCcPath {Name = "Root"})
                        .FillTopLevel(dbReader, userData);

                case SdViewType.DeviceExplorer:
                    return new DeviceExpTreeItem(new WinHwClass { Name = "Computer" })
                        .FillTopLevel(dbReader, userData);
                case SdViewType.Uninstall:
                    break;
                case SdViewType.RegExplorer:
                    return new RegExpTreeItem(
                            new WinRegKey
                            {
                                Name = "Computer"
                            })
                        .FillTopLevel(dbReader, userData);
            }

            return null;
        }

        [NotNull]
        private List<string> GetExplorerPathParts()
        {
            if (_viewExplorer.ExplorerPath.IsNullOrEmpty())
            {
                return new List<string>();
            }

            string explorerPath = _viewExplorer.ExplorerPath;
            // A '%' in the path sends it through FromSdMap, and only the first result is used;
            // with no result the part list is empty.
            if (explorerPath.Contains('%'))
            {
                FromSdMap.Init(UserData, false);
                IEnumerable<string> results = new FromSdMap().From(_viewExplorer.ExplorerPath);
                explorerPath = results.FirstOrDefault();
            }

            if (explorerPath == null)
            {
                return new List<string>();
            }

            // The split depends on the ViewExplorer's own ViewType, not on _viewType; any other
            // type gives no parts, so only the root stays selected.
            switch (_viewExplorer.ViewType)
            {
                case SdViewType.DefExplorer:
                    return DirExplorer(explorerPath);
                case SdViewType.DirExplorer:
                    return DirExplorer(explorerPath);
                case SdViewType.RegExplorer:
                    return RegExplorer(explorerPath);
                default:
                    return new List<string>();
            }
        }

        private List<string> DirExplorer([NotNull] string path)
        {
            List<DirectoryInfo> dirs = new List<DirectoryInfo>();

            // DirectoryInfo resolves the path, so following Parent until null collects every level
            // up to the drive root, and reversing puts the root first. Example:
            // C:\Windows\System32 gives C:\, Windows, System32.
            DirectoryInfo currDir = new DirectoryInfo(path);
            while (currDir != null)
            {
                dirs.Add(currDir);
                currDir = currDir.Parent;
            }

            dirs.Reverse();

            List<string> parts = new List<string>();
            foreach (DirectoryInfo dir in dirs)
            {
                parts.Add(dir.Name);
            }

            return parts;
        }

        [NotNull]
        private List<string> RegExplorer([NotNull] string? path)
        {
            // Registry paths split on each backslash, so HKEY_LOCAL_MACHINE\SOFTWARE gives
            // HKEY_LOCAL_MACHINE and SOFTWARE; a trailing backslash adds an empty last part.
            return path.Split('\\').ToList();
        }

        private ExpTreeItem FindNextDir(ExpTreeItem dirItem, string? name)
        {
            foreach (ExpTreeItem item in dirItem.Items)
            {
                // The first case-insensitive name match wins; its children are loaded before it is
                // expanded and selected, so the next part can be looked up among them.
                if (item.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    item.FillChildItems(UserData);
                    item.IsExpanded = true;
                    item.IsSelected = true;

                    OnSelectedViewTreeItemChanged(item);

                    return item;
                }
            }

            return null;
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeat calls do nothing; only the current grid view model is released.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                SdDataGridVm?.Dispose();
            }

            _disposed = true;
        }

        #endregion
    }
}
