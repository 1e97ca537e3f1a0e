/*
 * Defines the viewer page: a view model that ties a tree of views to a set of tabs, and the
 * control that binds the two. The tree items come from the shared ViewTreeService, which is
 * refreshed with this page's user data on each activation. A tree selection goes through
 * ViewTreeModel back to AddTab, which replaces the unpinned tabs. AddNewTab instead opens a tab
 * beside the existing ones.
 */
using System;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using Diag.Ui.Services;
using ReactiveUI;

namespace Diag.Ui.Pages
{
  public class ViewerPageVm : PageViewModel
  {
    public const string PageViewModelId = "Viewer";

    public override SdFileType ForSdFileType => SdFileType.User;

    public ViewTreeModel ViewTreeModel { get; private set; }
        
    public System.Collections.Generic.List<ViewTreeItem> TreeItems
    {
      get
      {
        return ViewTreeService.Current.TreeItems;
      }
    }
    public ViewTabModel ViewTabModel { get; }

    public DynamicData.Binding.IObservableCollection<ViewTreeItem> ViewTreeItems { get; }=
      new DynamicData.Binding.ObservableCollectionExtended<ViewTreeItem>();

    // Constructors
    public ViewerPageVm(UserData userData) : base(userData)
    {
      // The tree model gets this page so it can call AddTab when a tree item is selected.
      ViewTreeModel = new ViewTreeModel(UserData, this);
      ViewTabModel = new ViewTabModel(UserData);

      Id = PageViewModelId;
      Title = PageViewModelId;
    }

    protected override void OnActivated(CompositeDisposable disposables)
    {
      ViewTreeService.Current.Update(UserData);
    }

    public void AddTab(ViewTreeItem viewTreeItem)
    {
      ViewTabModel.Add(viewTreeItem);
    }

    public void AddNewTab(ViewTreeItem viewTreeItem)
    {
      ViewTabModel.AddNew(viewTreeItem);
    }
  }

  public partial class ViewerPage : ReactiveUserControl<ViewerPageVm>
  {
    public ViewerPage()
    {
      InitializeComponent();

      this.WhenActivated(disposables =>
      {
        // The binding is two-way, so a column width the user drags is kept in the tree model.
        this.Bind(ViewModel, vm => vm.ViewTreeModel.ViewTreeColWidth, v => v.viewTreeCol.Width).DisposeWith(disposables);
        this.OneWayBind(ViewModel, vm => vm.TreeItems, v => v.viewTree.ItemsSource).DisposeWith(disposables);
        
        // Respond to tree item seleted
        viewTree.Events().SelectedItemChanged.Subscribe(p => {
          // The null check skips selections made while no view model is set.
          ViewModel?.ViewTreeModel.OnSelectedViewTreeItemChanged(p.NewValue);
        }).DisposeWith(disposables);

        this.OneWayBind(ViewModel, x => x.ViewTabModel.Tabs,         x => x.viewTabs.ItemsSource).DisposeWith(disposables);
        this.OneWayBind(ViewModel, x => x.ViewTabModel.SelectedTab,  x => x.viewTabs.SelectedItem).DisposeWith(disposables);
      });
    }
  }
}
