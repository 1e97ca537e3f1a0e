/*
 * Keeps the open view tabs of the viewer page. Tabs live in a private SourceList that is bound to
 * the public Tabs collection the view shows. Add first closes every unpinned tab and then opens
 * the new one, so only pinned tabs survive a selection, while AddNew just appends. Create builds
 * each tab view model from the view's Type string and its stored data. Each tab also gets the
 * Close method as its own close callback, so a tab can remove itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Diag.Database.Models.DalreLin;
using Diag.Ui.Services;

namespace Diag.Ui.Pages
{
  public class ViewTabModel : ReactiveObject
  {
    [Reactive]
    public object SelectedTab { get; set; }

    public IObservableCollection<IViewTab> Tabs { get; } = new ObservableCollectionExtended<IViewTab>();
    private readonly SourceList<IViewTab> _tabs = new SourceList<IViewTab>();

    private UserData _userData;

    public ViewTabModel(UserData userData)
    {
      _userData = userData;
      // The binding keeps Tabs in step with _tabs, so other code changes only _tabs.
      _tabs.Connect()
      .Bind(Tabs)
      .Subscribe();
    }

    public void Add(ViewTreeItem viewTreeItem)
    {
      // Remove any viewTabs that aren't pinned.
      foreach (var tab in _tabs.Items.Where(p => p.IsTabPinned == false).ToList())
      {
        Close(tab);
        _tabs.Remove(tab);
      }

      AddNew(viewTreeItem);
    }

    public void AddNew(ViewTreeItem viewTreeItem)
    {
      var viewTab = Create(viewTreeItem);
      // Unsupported view types or data give null; no tab is added then, and the selection stays as
      // it was.
      if (viewTab == null)
        return;

      viewTab.TabClose = Close;
      viewTab.TabPath = viewTreeItem.SdView.Path;
      viewTab.TabTitle = viewTreeItem.Title;
      _tabs.Add(viewTab);
      // Selecting the new tab brings it to the front in the bound tab control.
      SelectedTab = viewTab;
    }

    public delegate void TabClose(IViewTab viewTab);

    public void Close(IViewTab dataViewTab)
    {
      // Tabs that implement IDisposable are disposed before removal; other tabs are only removed.
      if (dataViewTab is System.IDisposable d)
        d.Dispose();
      _tabs.Remove(dataViewTab);
    }

    private IViewTab Create(ViewTreeItem viewTreeItem)
    {
      // Enum.Parse throws if Type does not name an SdViewType member; the parsed value is then
      // matched through its name.
      var sdViewType = (SdViewType)System.Enum.Parse(typeof(SdViewType), viewTreeItem.SdView.Type);
      switch (sdViewType.ToString())
      {
        case nameof(SdViewType.ArchiveGroups):
          // ArchiveGroups views carry either group data or archive data. The stored type name
          // picks which one the data grid gets, and any other type gives no tab.
          if (viewTreeItem.SdView.DataTypeFullName == typeof(Script.ViewArchiveGroups).FullName)
            return new DataGridTabVm(_userData, viewTreeItem.SdView.GetDataAs<Script.ViewArchiveGroups>(_userData.Version));
          else if (viewTreeItem.SdView.DataTypeFullName == typeof(Script.ViewArchives).FullName)
            return new DataGridTabVm(_userData, viewTreeItem.SdView.GetDataAs<Script.ViewArchives>(_userData.Version));
          else
            return null;
        case nameof(SdViewType.DefExplorer): return new ExplorerTabVm(_userData, sdViewType, viewTreeItem.SdView.GetDataAs<Script.ViewDefExplorer>(_userData.Version));
        case nameof(SdViewType.DirExplorer):
        case nameof(SdViewType.RegExplorer):
        case nameof(SdViewType.CcDbExplorer):
        case nameof(SdViewType.DeviceExplorer): return new ExplorerTabVm(_userData, sdViewType, viewTreeItem.SdView.GetDataAs<Script.ViewExplorer>(_userData.Version));
        case nameof(SdViewType.DbDataGrid):     return new DataGridTabVm(_userData, viewTreeItem.SdView.GetDataAs<Script.ViewDbDataGrid>(_userData.Version));
        // TextFile, Unknown and EditorItem all open an editor tab fed with editor item data.
        case nameof(SdViewType.TextFile):
        case nameof(SdViewType.Unknown):
        case nameof(SdViewType.EditorItem):     return new EditorItemTabVm(_userData, sdViewType, viewTreeItem.SdView.GetDataAs<Script.ViewEditorItem>(_userData.Version));
        case nameof(SdViewType.Facts):          return new FactsTabVm(_userData, viewTreeItem.SdView.GetDataAs<Script.ViewFacts>(_userData.Version));
        case nameof(SdViewType.FlowDocument):   return new FlowDocumentTabVm(_userData.DbConfig, sdViewType, viewTreeItem.SdView.GetDataAs<Script.ViewFlowDocument>(_userData.Version));
        case nameof(SdViewType.Informations):   return new InformationsTabVm(_userData, viewTreeItem.SdView.GetDataAs<Script.ViewInformations>(_userData.Version));
        case nameof(SdViewType.LogFileParser):  return new LogFilesTabVm(_userData, viewTreeItem.SdView.GetDataAs<Script.ViewLogFiles>(_userData.Version));
        case nameof(SdViewType.Logo):           return new LogoTabVm();
        case nameof(SdViewType.Reports):        return new ReportsTabVm(_userData, viewTreeItem.SdView.GetDataAs<Script.ViewReports>(_userData.Version));
        case nameof(SdViewType.RocksDb):        return new RocksDbTabVm(_userData, viewTreeItem.SdView.GetDataAs<Script.ViewRocksDb>(_userData.Version));
        case nameof(SdViewType.SepConsoleDbXml):
          {
            return new DataGridTabVm(_userData, viewTreeItem.SdView.GetDataAs<Script.ViewSepConsoleDbXml>(_userData.Version));
          }
        case nameof(SdViewType.SepConsolePolicy): return new DataGridTabVm(_userData, viewTreeItem.SdView.GetDataAs<Script.ViewSepConsolePolicy>(_userData.Version));
        default:
          return null;
      }
    }
  }
}
