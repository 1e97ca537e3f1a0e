using System;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Script;
using Diag.Ui.CustomControls;
using Seltabex.Ui.CustomControls;

namespace Diag.Ui.Pages;

/// <summary>
/// Viewer tab showing a document saved in the archive.
/// </summary>
public class FlowDocumentTabVm : TabViewModel
{
	public FlowDocumentVm FlowDocumentVm { get; }

	public FlowDocumentTabVm(IDbConfig dbConfig, SdViewType sdViewType, ViewFlowDocument viewFlowDocument) {
		FlowDocumentVm = new FlowDocumentVm(dbConfig, sdViewType, viewFlowDocument);
	}
}
