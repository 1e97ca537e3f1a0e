using System;
using Diag.Database;
using Diag.Script;
using Diag.Ui.CustomControls;
using Seltabex.Ui.CustomControls;

namespace Diag.Ui.Pages;

/// <summary>
/// Viewer tab listing the facts of a view.
/// </summary>
public class FactsTabVm : TabViewModel
{
	public FactsVm FactsVm { get; }

	public FactsTabVm(UserData userData, ViewFacts viewFacts) {
		FactsVm = new FactsVm(userData, viewFacts);
	}
}
