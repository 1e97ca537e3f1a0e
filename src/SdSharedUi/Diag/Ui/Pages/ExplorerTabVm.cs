using System;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Script;
using Diag.Ui.CustomControls;
using Seltabex.Ui.CustomControls;

namespace Diag.Ui.Pages;

/// <summary>
/// Viewer tab with an explorer tree (directories, registry, devices, definitions, CC database).
/// </summary>
public class ExplorerTabVm : TabViewModel, IDisposable
{
	public ExplorerVm ExplorerVm { get; }

	public ExplorerTabVm(UserData userData, SdViewType sdViewType, ViewExplorer viewExplorer) {
		ExplorerVm = new ExplorerVm(userData, sdViewType, viewExplorer);
	}

	public void Dispose() {
		ExplorerVm.Dispose();
	}
}
