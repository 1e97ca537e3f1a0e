/*
 * View model that fills TableNames from DbSql.Tables whenever DbSql changes. It loads a grid with
 * all rows of the selected table whenever the selection moves to a valid index.
 */
using Seltabex.Ui.CustomControls;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.CustomControls;

public class SqlDataVm : ViewModel, IDisposable
{
	public IObservableCollection<string> TableNames { get; } = new ObservableCollectionExtended<string>();
	[Reactive] public DbSql                         DbSql { get; set; }
	
	/// <summary>
	/// Last index acted on, so repeated notifications for the same index don't rebuild the grid.
	/// </summary>
	private int _tableNamesSelectedIndex = -1;
	[Reactive] public int TableNamesSelectedIndex { get; set; }
	[Reactive] public SdDataGridVm SdDataGridVm { get; set; }

	protected override void OnActivated(CompositeDisposable disposables)
	{
		this.WhenPropertyChanged(p => p.DbSql)
			.WhereNotNull()
			.ObserveOn(RxApp.MainThreadScheduler)
			.Subscribe(p =>
			{
				if (DbSql == null)
					return;
				TableNames.Clear();
				foreach (var item in DbSql.Tables)
					TableNames.Add(item.Name);
				// Going through -1 before 0 makes index 0 count as a new selection even when the
				// previous list also had index 0 selected. For example, with three tables the
				// first table's grid is built.
				_tableNamesSelectedIndex = -1;
				TableNamesSelectedIndex = -1;
				TableNamesSelectedIndex = 0;
			})
			.DisposeWith(disposables);
		
		this.WhenPropertyChanged(p => p.TableNamesSelectedIndex)
			.WhereNotNull()
			.ObserveOn(RxApp.MainThreadScheduler)
			.Subscribe(p =>
			{
				if (TableNamesSelectedIndex == _tableNamesSelectedIndex)
					return;

				_tableNamesSelectedIndex = TableNamesSelectedIndex;
				// -1 (nothing selected) or an empty table list leaves the current grid unchanged.
				if (_tableNamesSelectedIndex < 0 || _tableNamesSelectedIndex >= TableNames.Count)
					return;
				SdDataGridVm = new SdDataGridVm(new DbSqlSelectAll(DbSql, TableNames[TableNamesSelectedIndex]));
			})
			.DisposeWith(disposables);
	}
	
	#region Dispose
	private bool _disposed;

	public void Dispose()
	{
		Dispose(true);
	}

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
