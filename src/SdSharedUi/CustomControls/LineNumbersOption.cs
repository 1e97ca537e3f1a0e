/*
 * Checkable menu item that turns line numbers on or off in an EditorTextVm. It starts unchecked
 * whatever the view model holds, and its command copies the checked state, already toggled by the
 * click, into IsShowLineNumbers.
 */
using System;
using System.Reactive;
using ICSharpCode.AvalonEdit;
using ReactiveUI;
using Label = System.Windows.Controls.Label;
using MenuItem = System.Windows.Controls.MenuItem;

namespace Diag.Ui.CustomControls;

public class LineNumbersOption : MenuItem
{
	
	private EditorTextVm _editorTextVm;

	public LineNumbersOption(EditorTextVm editorTextVm)
	{
		Header = "Line Numbers";
		_editorTextVm = editorTextVm;
		IsCheckable = true;
		IsChecked = false;
#pragma warning disable CS0618 // Type or member is obsolete
		IsEnabled = true;
#pragma warning restore CS0618 // Type or member is obsolete
		Command = ReactiveCommand.Create<Unit>(p =>
		{
			_editorTextVm.IsShowLineNumbers = IsChecked;
		});
	}
}
