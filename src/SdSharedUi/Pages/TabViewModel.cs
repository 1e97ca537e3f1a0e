/*
 * Abstract base for tab view models that holds reactive title, path and pin state plus commands to
 * close and pin the tab.
 */
using System.Collections.Generic;
using System.Reactive;
using System.Windows.Input;
using Diag.Ui.CustomControls;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.Pages;

public abstract class TabViewModel : ViewModel, IViewTab
{
	#region properties

	[Reactive]
	public bool IsTabPinned { get; set; }

	[Reactive]
	public string? TabTitle { get; set; }

	[Reactive]
	public string? TabPath { get; set; }

	public List<string>? ErrorCmdIds { get; set; }

	public ViewTabModel.TabClose TabClose { get; set; }
	
	public ICommand TabCloseCommand { get; }
	
	public ICommand TabPinCommand { get; }
	#endregion properties

	protected TabViewModel() {
		// Closing passes this instance to the TabClose delegate, which must be assigned before the
		// command runs.
		TabCloseCommand = ReactiveCommand.Create<Unit>(p => {
			TabClose(this);
		});

		TabPinCommand = ReactiveCommand.Create<Unit>(p => {
			// Each run flips IsTabPinned, and [Reactive] raises the change.
			IsTabPinned = !IsTabPinned;
		});
	}
}
