using System;
using Diag.Database;
using Diag.Script;
using Diag.Ui.CustomControls;
using Seltabex.Ui.CustomControls;

namespace Diag.Ui.Pages;

/// <summary>
/// Viewer tab listing the parsed log files of a view.
/// </summary>
public class LogFilesTabVm : TabViewModel
{
	public LogFilesVm LogFilesVm { get; }

	public LogFilesTabVm(UserData userData, ViewLogFiles viewLogFiles) {
		LogFilesVm = new LogFilesVm(userData, viewLogFiles);
	}
}
