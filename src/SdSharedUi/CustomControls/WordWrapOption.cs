/*
 * Checkable menu item that turns word wrap on or off in an EditorTextVm. It starts unchecked
 * whatever the view model holds, and its command copies the checked state, already toggled by the
 * click, into IsWordWrap.
 */
using System;
using System.Reactive;
using ReactiveUI;
using Label = System.Windows.Controls.Label;
using MenuItem = System.Windows.Controls.MenuItem;

namespace Diag.Ui.CustomControls
{
	public class WordWrapOption : MenuItem
	{
		public const string IdStr = "Word Wrap";
		private EditorTextVm _editorTextVm;

		public WordWrapOption(EditorTextVm editorTextVm)
		{
			Header = IdStr;
			_editorTextVm = editorTextVm;
			IsCheckable = true;
			IsChecked = false;
#pragma warning disable CS0618 // Type or member is obsolete
			IsEnabled = true;
#pragma warning restore CS0618 // Type or member is obsolete
			Command = ReactiveCommand.Create<Unit>(p =>
			{
				_editorTextVm.IsWordWrap = IsChecked;
			});
		}
	}
}
