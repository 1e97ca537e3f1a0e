using System;
using Diag.Database;
using Diag.Script;
using Diag.Ui.CustomControls;
using Seltabex.Ui.CustomControls;

namespace Diag.Ui.Pages;

/// <summary>
/// Viewer tab with a product's information sections; the section tabs are shown.
/// </summary>
public class InformationsTabVm : TabViewModel
{
	public InformationsVm InformationsVm { get; }

	public InformationsTabVm(UserData userData, ViewInformations viewInformations) {
		InformationsVm = new InformationsVm(userData, viewInformations, true);
	}
}
