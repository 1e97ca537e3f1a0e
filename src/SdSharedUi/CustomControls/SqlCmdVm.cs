/*
 * View model that builds a result grid from the DbSql and the entered query when ExecuteCmd runs.
 * It hides the grid again once the query text changes.
 */
using Seltabex.Ui.CustomControls;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using DynamicData.Binding;

namespace Diag.Ui.CustomControls;

public class SqlCmdVm : ViewModel, IDisposable
{
	[Reactive] public DbSql                      DbSql { get; set; }
	[Reactive] public SdDataGridVm               SdDataGridVm { get; set; }
	[Reactive] public string                     SqlSelect { get; set; }
	[Reactive] public bool                       IsResultsDisplayed { get; set; }
	public            ReactiveCommand<Unit,Unit> ExecuteCmd { get; set; }
	
	protected override void OnActivated(CompositeDisposable disposables)
	{
		this.WhenPropertyChanged(p => p.DbSql)
			.WhereNotNull()
			.ObserveOn(RxApp.MainThreadScheduler)
			.Subscribe(p =>
			{
				var tmp = DbSql;
			})
			.DisposeWith(disposables);

		// ExecuteCmd is created only on activation, so it stays null before then. Each run
		// replaces SdDataGridVm with one built from the current DbSql and SqlSelect.
		ExecuteCmd = ReactiveCommand.Create<Unit>(p =>
		{
			SdDataGridVm = new SdDataGridVm(new DbSqlSelect(DbSql,SqlSelect));
			IsResultsDisplayed = true;
		}).DisposeWith(disposables);
	}

	public void TextChanged()
	{
		// After an edit, results stay hidden until the next execution shows them again.
		if (!IsResultsDisplayed)
			return;

		IsResultsDisplayed = false;
	}
	

	
	#region Dispose
	private bool _disposed;

	public void Dispose()
	{
		Dispose(true);
	}

	/// <summary>
	/// The _disposed flag makes repeated calls no-ops. Only the grid view model that is current at
	/// that moment gets disposed.
	/// </summary>
	protected virtual void Dispose(bool disposing)
	{
		if (_disposed)
			return;

		if (disposing)
		{
			SdDataGridVm?.Dispose();
		}

		_disposed = true;
	}
	#endregion
}
