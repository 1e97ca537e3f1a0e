using System;
using Diag.Database;
using Diag.Script;
using Diag.Ui.CustomControls;
using Seltabex.Ui.CustomControls;

namespace Diag.Ui.Pages;

/// <summary>
/// Viewer tab with a data grid: database views, archive listings and the SEP console tables.
/// The grid's data comes from the query that fits the view.
/// </summary>
public class DataGridTabVm : TabViewModel, ISdDataGridVm, IDisposable
{
	public SdDataGridVm SdDataGridVm { get; }

	public DataGridTabVm(UserData userData, ViewDbDataGrid viewDbDataGrid) {
		SdDataGridVm = new SdDataGridVm(new DbDataTable(userData.DbConfig, userData.DecryptionKey, viewDbDataGrid), userData);
	}

	public DataGridTabVm(UserData userData, ViewArchiveGroups viewArchiveGroups) {
		SdDataGridVm = new SdDataGridVm(new ArchiveGroupsQuery(userData, viewArchiveGroups), userData);
	}

	public DataGridTabVm(UserData userData, ViewArchives viewArchives) {
		SdDataGridVm = new SdDataGridVm(new ArchivesQuery(userData, viewArchives), userData);
	}

	public DataGridTabVm(UserData userData, ViewSepConsoleDbXml viewSepConsoleDbXml) {
		SdDataGridVm = new SdDataGridVm(new SepConsoleDbXmlQuery(userData, viewSepConsoleDbXml), userData);
	}

	public DataGridTabVm(UserData userData, ViewSepConsolePolicy viewSepConsolePolicy) {
		SdDataGridVm = new SdDataGridVm(new SepConsolePolicyQuery(userData, viewSepConsolePolicy), userData);
	}

	public void Dispose() {
		SdDataGridVm.Dispose();
	}
}
