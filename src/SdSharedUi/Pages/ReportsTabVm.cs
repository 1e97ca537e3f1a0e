/*
 * Reports tab view model that builds its ReportsVm from the user data and the reports view.
 */
using Diag.Ui.CustomControls;
using Diag.Script;

namespace Diag.Ui.Pages;

public class ReportsTabVm : TabViewModel
{
	public ReportsVm ReportsVm { get; set; }

	public ReportsTabVm(UserData userData, ViewReports viewReports) {
		ReportsVm = new ReportsVm(userData, viewReports);
	}
}
