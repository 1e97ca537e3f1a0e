/*
 * Loads a DataTable on a worker task, shows it as a DataView, and narrows it with user-built
 * filter queries. Worker tasks only set fields and boolean flags. Main-thread subscriptions made
 * in OnActivated react to those flags: they swap ItemsSource, update the Displayed count, hide the
 * spinner and reset the flag, so the next true fires again. Any query change reapplies one
 * predicate built from every query to the full DataTable.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Seltabex.Database;
using Seltabex.QueryLang;
using Diag;
using Diag.Database;
using Diag.QueryLang;
using Diag.Ui;
using Diag.Ui.CustomControls;
using Diag.Ui.Dialogs;
using Diag.Ui.Lib;
using Seltabex.Ui.Lib;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Seltabex.Ui.CustomControls
{
    public partial class SdDataGridVm : ViewModel, IDisposable
    {

		private ICreateDataTable _createDataTable;
		private Exception _threadException;
		private RowsMenu _rowsMenu;
		private bool _disposed;
		/// <summary>
		/// Deferred filtered rows set by RunQueries and turned into ItemsSource by the
		/// HasNewQueries subscription.
		/// </summary>
		private System.Data.EnumerableRowCollection<DataRow> _query;
		private SourceList<Query> _queries;

		[Reactive]
		public DecryptUi DecryptUi { get; set; }
		public DataTable DataTable { get; private set; }
		[Reactive]
		public bool HasNewDataTable { get; set; }
		[Reactive]
		public bool HasNewQueries { get; set; }
		[Reactive]
		public bool IsExceptionFromThread { get; set; }
		[Reactive]
		public DataView ItemsSource { get; set; }
		[Reactive]
		public object SelectedItem { get; set; }
		[Reactive]
		public int SelectedRowHeightIndex { get; set; }
		[Reactive]
		public double RowHeight { get; set; }
		[Reactive]
		public bool IsSpinnerVisible { get; set; }
		[Reactive]
		public IObservableCollection<Query> Queries { get; set; }
		public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> AddCmd { get; set; }
		public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> DeleteCmd { get; set; }
		[Reactive]
		public HeaderMenus HeaderMenus { get; set; }
		public ObservableCollection<DataGridColumn> DataGridColumns { get; set; }
		[Reactive]
		public SdCustomDataGrid DataGrid { get; set; }
		[Reactive]
		public DataGridSelectionMode SelectionMode { get; set; }
		[Reactive]
		public DataGridSelectionUnit SelectionUnit { get; set; }
		public IObservableCollection<SdDataGridStatus> StatusItems { get; }
		[Reactive]
		public IObservableCollection<MenuItem> ContextMenuItems { get; set; }
		public UserData UserData { get; }

		/// <summary>
		/// The chained constructor runs first and sets UserData from the current properties, so the
		/// userData argument replaces that value.
		/// </summary>
		public SdDataGridVm(ICreateDataTable createDataTable, UserData userData)
			:this(createDataTable) {
			UserData = userData;
		}

		public SdDataGridVm(ICreateDataTable createDataTable)
        {
			IsSpinnerVisible = true;
			SelectionMode = DataGridSelectionMode.Extended;
			SelectionUnit = DataGridSelectionUnit.CellOrRowHeader;
            StatusItems = new ObservableCollectionExtended<SdDataGridStatus>();
			_createDataTable = createDataTable;
			_rowsMenu = new RowsMenu(this, createDataTable);
			ContextMenuItems = (new ObservableCollectionExtended<MenuItem>(_rowsMenu.Create()));
			HeaderMenus = new HeaderMenus(this);
			ListEx.AddRange(StatusItems, SdDataGridStatus.GridStatusItem);

			Queries = new ObservableCollectionExtended<Query>();
			_queries = new SourceList<Query>();
			DecryptUi = new DecryptUi(Diag.Properties.Current.UserData?.DecryptionKey);
			UserData = Diag.Properties.Current.UserData;
			RowHeight = GetRowHeight();
			if (createDataTable != null) {
				DecryptUi.IsDisplayedDataEncrypted = createDataTable.HasEncryptedColumns;
			}
		}

		/// <summary>
		/// Columns whose property is not in DataTable are cancelled. A column whose DataColumn
		/// carries a data template is replaced by an SdDataGridTemplateColumn using the view's
		/// ImageWithIcon template. DbColumn metadata then sets visibility and header, and sorting
		/// is enabled only when the DbColumn has its own header.
		/// </summary>
		public void OnGeneratingColumn(DataGridAutoGeneratingColumnEventArgs args, SdDataGrid view)
        {
            int index = DataTable.Columns.IndexOf(args.PropertyName);
            if (index == -1)
            {
                args.Cancel = true;
                return;
            }

            DataGridTemplateColumn dataGridTemplateColumn = new DataGridTemplateColumn();
            dataGridTemplateColumn.Header = "Due Date";
            DataColumn dataColumn = DataTable.Columns[index];
            DbColumn dbColumn = DataColumnExtendedParameter.GetDbColumn(dataColumn);
            DataTemplate dataTemplate = DataColumnExtendedParameter.GetDataTemplate(dataColumn) as DataTemplate;
            if (dataTemplate != null)
            {
                DataTemplate dataTemplateImageIcon = (DataTemplate)view.Resources["ImageWithIcon"];
                SdDataGridTemplateColumn sdDataGridTemplateColumn = new SdDataGridTemplateColumn
                {
                    ColumnName = args.PropertyName,
                    Header = args.Column.Header,
                    CellTemplate = (DataTemplate)view.FindResource("ImageWithIcon"),
                    SortMemberPath = args.Column.SortMemberPath
                };
                args.Column = sdDataGridTemplateColumn;
            }
            if (dbColumn != null)
            {
                args.Column.Visibility = dbColumn.IsVisible ? Visibility.Visible : Visibility.Collapsed;
                if (string.IsNullOrEmpty(dbColumn.Header))
                {
                    args.Column.Header = dbColumn.PropertyName;
                }
                else
                {
                    args.Column.Header = dbColumn.Header;
                    args.Column.CanUserSort = true;
                }
            }
            // Only DateTimeOffset text columns get DateTimeOffsetConverter, with the user's
            // database time zone as its parameter.
            if (args.PropertyType != typeof(DateTimeOffset)) return;
            if (!(args.Column is DataGridTextColumn textColumn)) return;
            if (!(textColumn.Binding is System.Windows.Data.Binding binding)) return;
            binding.Converter = new DateTimeOffsetConverter();
            binding.ConverterParameter = UserData.DbConfig.TimeZoneInfo;
        }

        protected override void OnActivated(CompositeDisposable disposables)
		{
			// Cleared first because Connect replays the current contents of _queries on every
			// activation. Change sets larger than 25 items are applied as a reset.
			Queries.Clear();
			(_queries.Connect().ObserveOn(RxApp.MainThreadScheduler)).AutoRefresh()
				.Bind(Queries, 25).Subscribe().DisposeWith(disposables);
			(from p in this.WhenAnyValue(p => p.HasNewDataTable).ObserveOn(RxApp.MainThreadScheduler)
			 where p == true select p).Subscribe(p => 
			 {
				 // Runs on the main thread after the worker sets DataTable, and also after
				 // DeleteFilters or DeleteQuery removes the last query, which shows the unfiltered
				 // table again.
				 this.ItemsSource = DataTable.AsDataView();
				 SdDataGridStatus.Set(StatusItems, SdDataGridStatus.StatusType.Displayed, ItemsSource.Count);
				 IsSpinnerVisible = false;
				 HasNewDataTable = false;
			 }).DisposeWith(disposables);
			(from p in this.WhenAnyValue(p => p.HasNewQueries).ObserveOn(RxApp.MainThreadScheduler)
			 where p == true select p).Subscribe(p =>
			 {
				 // The rows are filtered when AsDataView builds the view from the deferred _query.
				 this.ItemsSource = _query.AsDataView();
				 SdDataGridStatus.Set(StatusItems, SdDataGridStatus.StatusType.Displayed, ItemsSource.Count);
				 IsSpinnerVisible = false;
				 HasNewQueries = false;
			 }).DisposeWith(disposables);
			(from p in this.WhenAnyValue(p => p.IsExceptionFromThread).ObserveOn(RxApp.MainThreadScheduler)
			 where p == true select p).Subscribe(p => 
			 {
				 // Shows the exception captured by a worker task, then clears it so a later
				 // failure can be shown.
				 SdMessageBox.Show(_threadException.Message, MessageBoxButton.OK, MessageBoxImage.Hand);
				 _threadException = null;
				 IsExceptionFromThread = false;
			 }).DisposeWith(disposables);
			this.WhenAnyValue(p => p.SelectedRowHeightIndex).ObserveOn(RxApp.MainThreadScheduler)
				.Subscribe(p => 
				{
					// WhenAnyValue emits the current value on subscription, so RowHeight is also
					// recomputed once at activation.
					RowHeight = GetRowHeight();
				}).DisposeWith(disposables);

			if(_createDataTable?.HasEncryptedColumns ?? false) {
				DecryptUi.DecryptionService(Diag.Properties.Current.UserData);
			}

			Task.Run(() => 
			{
                // Loading is skipped when IsValidData is already set; otherwise any previous table
                // is released before a new one is created.
                if (IsValidData) return;
                try
				{
					ClearDataTable();
					if (_createDataTable == null)
					{
						return;
					}
					// The label passed to CreateDataTable holds the directory of ViewPath, or is
					// empty when ViewPath is empty.
					string path2 = (_createDataTable.ViewPath.IsNullOrEmpty()) ? string.Empty : Path.GetDirectoryName(_createDataTable.ViewPath);
					DataTable = _createDataTable.CreateDataTable("SdDataGridVm: " + path2);
					// Total is the full row count. Displayed is set later from the view, after any
					// filtering.
					SdDataGridStatus.Set(StatusItems, SdDataGridStatus.StatusType.Total, DataTable.Rows.Count);
					IsValidData = true;
					HasNewDataTable = true;
				}
				catch (Exception ex)
				{
					// The spinner is hidden here, and the exception is passed to the main thread
					// through _threadException and IsExceptionFromThread.
					LogFile.Current.Write(ex, null);
					IsSpinnerVisible = false;
					_threadException = ex;
					IsExceptionFromThread = true;
				}
			});

			AddCmd = ReactiveCommand.Create((System.Reactive.Unit p) =>
			{
				GetEditFilter();
			});
			DeleteCmd = ReactiveCommand.Create((System.Reactive.Unit p) =>
			{
				DeleteFilters();
			});
		}

		private void GetEditFilter()
		{
			// A query is added only if the dialog is confirmed and returns a non-null
			// QueryAfterOk.
			bool isFirstQuery = Queries.Count == 0;
			EditAFilter editAFilter = new EditAFilter(DataTable, isFirstQuery);
			bool? dialogValue = editAFilter.ShowDialog();
			if(dialogValue != true) return;
			IsSpinnerVisible = true;
			Query query = editAFilter.ViewModel?.QueryAfterOk;
			if (query == null) return;
			RunQuery(query);
		}

		internal void EditQuery(Query query)
		{
			// IsEditing is true only while the dialog is open. After confirmation, every query is
			// reapplied.
			query.IsEditing = true;
			EditAFilter editAFilter = new EditAFilter(DataTable, query);
			bool? dialogValue = editAFilter.ShowDialog();
			query.IsEditing = false;
			if (dialogValue != true) return;
			IsSpinnerVisible = true;
			RunQueries();
		}

		internal void DeleteQuery(Query query)
		{
			// Finds the query by Id and removes it by its counted index. If it was first, the next
			// item becomes the first query and is retitled. With no queries left, the full table
			// is shown; otherwise the rest are rerun. The loop then breaks, because _queries has
			// changed.
			int index = 0;
			foreach (Query q in _queries.Items)
			{
				if (q.Id != query.Id)
				{
					index++;
					continue;
				}
				_queries.RemoveAt(index);
				if (index == 0 && _queries.Items.Any())
				{
					foreach (Query firstItem in _queries.Items)
					{
						firstItem.IsFirstQuery = true;
						firstItem.UpdateTitle();
						break;
					}
				}
				IsSpinnerVisible = true;
				if (_queries.Count == 0)
				{
					HasNewDataTable = true;
					break;
				}
				RunQueries();
				break;
			}
		}

		internal void RunQuery(Query query)
		{
			// A query added to an empty list is marked first and retitled.
			if (_queries.Count == 0)
			{
				query.IsFirstQuery = true;
				query.UpdateTitle();
			}
			_queries.Add(query);

			RunQueries();
		}

		private void RunQueries()
		{
			Task.Run(() => 
			{
				IsSpinnerVisible = true;
				try
				{
					// The predicate is always applied to the whole DataTable, so removing or
					// editing a query can widen the results again.
					Func<DataRow, bool> predicate = Seltabex.QueryLang.Queries.CreatePredicate(_queries.Items);
					_query = DataTable.AsEnumerable().Where(predicate);
					HasNewQueries = true;
				}
				catch (Exception ex)
				{
					LogFile.Current.Write(ex, null);
					IsSpinnerVisible = false;
					_threadException = ex;
					IsExceptionFromThread = true;
				}
			});
		}

		private void DeleteFilters()
		{
			IsSpinnerVisible = true;
			_queries.Clear();
			HasNewDataTable = true;
		}


		~SdDataGridVm() {
			Dispose(false);
		}

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// _disposed makes release happen once, whether it comes from Dispose or from the
		/// finalizer.
		/// </summary>
		protected virtual void Dispose(bool disposing) {
			if(_disposed) return;
			ClearDataTable();
			_disposed = true;
		}

		private void ClearDataTable() {
			// Disposes the view's table and the view, then DataTable, and shows the spinner until
			// a new table arrives.
			if(ItemsSource != null) {
				ItemsSource.Table?.Clear();
				ItemsSource.Table?.Dispose();
				ItemsSource.Dispose();
				ItemsSource = null;
			}
			if(DataTable != null) {
				DataTable.Clear();
				DataTable.Dispose();
				DataTable = null;
			}
			HasNewDataTable = false;
			IsSpinnerVisible = true;
		}

		private double GetRowHeight()
		{
			// Indices 0, 1 and 2 give heights of 20, 40 and 60; index 3 or more gives NaN, which
			// WPF treats as automatic height.
			int defaultHeight = 20;
			if (SelectedRowHeightIndex < 3)
			{
				return (SelectedRowHeightIndex + 1) * defaultHeight;
			}
			return Double.NaN;
		}
	}
}
