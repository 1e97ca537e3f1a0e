/*
 * Loads the list of saved views from the user database and forwards a tree selection to the viewer
 * page, which opens it as a tab.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows;
using Diag.Ui.Services;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Diag.Database.Models.DalreLin;

namespace Diag.Ui.Pages
{
  public class ViewTreeModel : ReactiveObject
  {
    [Reactive]
    public GridLength ViewTreeColWidth { get; set; }
    private GridLength _savedViewTreeColWidth;

    public List<ViewTreeItem> ViewTreeItems { get; } = new List<ViewTreeItem>();

    private UserData _userData;
    public ViewerPageVm _viewerPageVm;

    public ViewTreeModel(UserData userData, ViewerPageVm viewerPageVm)
    {
      _userData      = userData;
      _viewerPageVm  = viewerPageVm;
    }

    public void Activated(CompositeDisposable disposables)
    {
      // Load the tree items once
      if (ViewTreeItems.Count == 0)
        LoadTreeItems();
    }

    private void LoadTreeItems()
    {
      using (var dbReader = _userData.DbFile.GetDbReader())
      {
        // Items end up ordered by Title. Because OrderBy is stable, items with the same title keep
        // the order CreateList gave them from the path-sorted views.
        var tmpViewTreeItems =
          ViewTreeItem.CreateList(dbReader.All<SdView>().OrderBy(p => p.Path)).
            OrderBy(p => p.Title);

        ViewTreeItems.AddRange(tmpViewTreeItems);
      }
    }

    public void OnSelectedViewTreeItemChanged(object objNewValue)
    {
      var viewTreeItem = objNewValue as ViewTreeItem;
      // Selections that are not a ViewTreeItem, or that have no SdView, open nothing.
      if (viewTreeItem?.SdView != null)
        _viewerPageVm.AddTab(viewTreeItem);
    }
  }
}
