using System;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Script;
using Diag.Ui.CustomControls;
using Seltabex.Ui.CustomControls;

namespace Diag.Ui.Pages;

/// <summary>
/// Viewer tab showing one collected item or file in the editor.
/// </summary>
public class EditorItemTabVm : TabViewModel, IEditorItemVmInstance
{
	public EditorItemVm EditorItemVm { get; }

	public EditorItemTabVm(UserData userData, SdViewType sdViewType, ViewEditorItem viewEditorItem) {
		EditorItemVm = new EditorItemVm(userData, sdViewType, viewEditorItem);
	}
}
