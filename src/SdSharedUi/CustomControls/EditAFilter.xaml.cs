/*
 * Shows a modal dialog for building a filter on one column of a DataTable, or for editing an
 * existing filter. The window binds its combo boxes, routed view host and buttons to EditAFilterVm
 * and passes the field and operator SelectionChanged events on to it. Picking a field rebuilds the
 * operator list for that column's data type. Picking an operator creates a FilteredColumnVm and
 * navigates the router to it, so the value editor appears inside the dialog. OK asks that editor
 * for the result with the chosen logical and closes with true; Cancel closes with false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Windows.Controls;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.CustomControls
{
	using Database;
	using Dialogs;
    using QueryLang;

	public partial class EditAFilter : ReactiveWindow<EditAFilterVm>, IClose
	{
		//******************************************************************
		public EditAFilter(DataTable dataTable, bool isFirstQuery, string columnName = null) : this()
		{
			// Create mode: a given columnName preselects the matching field once the view model
			// activates.
			ViewModel = new EditAFilterVm(dataTable, isFirstQuery, columnName, this);
		}
		
		//******************************************************************
		public EditAFilter(DataTable dataTable, Query query) : this()
		{
			// Edit mode: the field and operator lists are narrowed to the query's column and the
			// query itself.
			ViewModel = new EditAFilterVm(dataTable, query, this);
		}

		//******************************************************************
		public EditAFilter()
		{
			InitializeComponent();

			// The dialog is owned by the application's main window, so it stays in front of it.
			Owner = System.Windows.Application.Current.MainWindow;
			Title = Properties.Current.ToolName;

			// Bindings live only while the window is active; DisposeWith(d) removes them on
			// deactivation.
			this.WhenActivated(d =>
			{
				this.OneWayBind(ViewModel, x => x.Router, x => x.valueRoutedViewHost.Router).DisposeWith(d);
				this.OneWayBind(ViewModel, x => x.Logicals, x => x.logicalsComboBox.ItemsSource).DisposeWith(d);
				// The logical combo edits the Logical of the selected operator, so the chosen
				// value travels with the query and is read back by OK.
				this.Bind(ViewModel, x => x.OperatorSelected.Logical, x => x.logicalsComboBox.SelectedItem).DisposeWith(d);
				this.OneWayBind(ViewModel, x => x.Fields, x => x.fieldsComboBox.ItemsSource).DisposeWith(d);
				// The handler passes each field change to the view model, which rebuilds the
				// operator list for the new column.
				this.Bind(ViewModel, x => x.FieldSelected, x => x.fieldsComboBox.SelectedItem, 
						fieldsComboBox.Events().SelectionChanged
							.Subscribe(p =>
							{
								ViewModel?.OnFieldSelectionChanged();
							})).DisposeWith(d);
				this.OneWayBind(ViewModel, x => x.Operators, x => x.operatorsComboBox.ItemsSource).DisposeWith(d);
				// Each operator change is passed on so the view model can build a matching value
				// editor.
				this.Bind(ViewModel, x => x.OperatorSelected, x => x.operatorsComboBox.SelectedItem, 
						operatorsComboBox.Events().SelectionChanged
							.Subscribe(p =>
							{
								ViewModel?.OnOperatorSelectionChanged();
							})).DisposeWith(d);

				this.OneWayBind(ViewModel, v => v.OkCmd,
					view => view.okButton.Command).DisposeWith(d);
				this.OneWayBind(ViewModel, v => v.CancelCmd,
					view => view.cancelButton.Command).DisposeWith(d);
			});
		}

		//******************************************************************
		public void Close(bool? result)
		{
			// DialogResult is set before Close so the caller of ShowDialog sees true for OK and
			// false for Cancel.
			DialogResult = result;
			Close();
		}
	}

	
	//**********************************************************************
	public class EditAFilterVm : ViewModel, IScreen
	{
		private DataTable _dataTable;
		private IClose _view;
		/// <summary>
		/// The value editor now shown; null until an operator is chosen, and read by OK.
		/// </summary>
		private IQueryViewModel _queryViewModel;
		/// <summary>
		/// Column to preselect on activation; cleared after the first default operator is chosen.
		/// </summary>
		private string _columnName;
		private bool _isFirstQuery;

		public List<ViewDataGridColumnUi> Fields { get; private set; }

		[Reactive]
		public ViewDataGridColumnUi FieldSelected { get; set; }

		[Reactive]
		public List<Query> Operators { get; private set; }

		[Reactive]
		public Query OperatorSelected { get; set; }

		[Reactive]
		public List<Query.LogicalType> Logicals { get; private set; }

		/// <summary>
		/// Query or Filter
		/// </summary>
		public bool IsQueryEnabled { get; }
		public ReactiveCommand<Unit, Unit> OkCmd { get; set; }
		public ReactiveCommand<Unit, Unit> CancelCmd { get; set; }

		public RoutingState Router { get; private set; }

		/// <summary>
		/// Result after Ok click
		/// </summary>
		public Query QueryAfterOk { get; private set; }

		//******************************************************************
		/// <summary>
		/// Create a new filter
		/// </summary>
		/// <param name="dataTable"></param>
		/// <param name="isFirstQuery">If the filter is in the first navigation control</param>
		/// <param name="view"></param>
		/// <param name="columnName"></param>
		public EditAFilterVm(DataTable dataTable, bool isFirstQuery, string columnName, IClose view)
		{
			_dataTable = dataTable;
			_isFirstQuery = isFirstQuery;
			_view = view;
			_columnName = columnName;
			IsQueryEnabled = true;
			// Only visible columns are offered as fields.
			Fields = ViewDataGridColumnUi.Create(DataColumnExtendedParameter.GetDbColumns(_dataTable)).FindAll(p => p.IsVisible);
			OkCmd = ReactiveCommand.Create((Unit p) =>
			{
				// With no operator selected the logical falls back to none; with no editor,
				// QueryAfterOk stays null.
				QueryAfterOk = _queryViewModel?.QueryAfterOk(OperatorSelected?.Logical ?? Query.LogicalType.none);
				_view.Close(true);
			});
			Init();
		}

		//******************************************************************
		/// <summary>
		/// Edit a created filter
		/// </summary>
		/// <param name="dataTable"></param>
		/// <param name="query"></param>
		/// <param name="view"></param>
		public EditAFilterVm(DataTable dataTable, Query query, IClose view)
		{
			_dataTable = dataTable;
			OperatorSelected = query;
			_view = view;
			_isFirstQuery = query.IsFirstQuery;
			_columnName = query.Name;
			IsQueryEnabled = false;
			Fields = new List<ViewDataGridColumnUi>();
			// Finds the column by PropertyName; if none matches, the field list stays empty.
			ViewDataGridColumnUi v = ViewDataGridColumnUi.Create(DataColumnExtendedParameter.GetDbColumns(_dataTable)).Find(p => p.PropertyName == query.Name);
			if (v != null)
				Fields.Add(v);
			Operators = new List<Query> {query};
			OkCmd = ReactiveCommand.Create((Unit p) =>
			{
				// In edit mode the editor applies the changes to the edited query in place, so no
				// new result is handed back.
				_queryViewModel?.QueryAfterOk(OperatorSelected?.Logical ?? Query.LogicalType.none);
				QueryAfterOk = null;
				_view.Close(true);
			});
			Init();
		}

		//******************************************************************
		public void OnFieldSelectionChanged()
		{
			OnFieldSelectionChanged(false);
		}

		//******************************************************************
		public void OnOperatorSelectionChanged()
		{
			if (OperatorSelected == null)
				return;
			DataColumn dataColumn = FieldSelectedDataColumn;
			// The selected operator acts as a prototype; a new query is created for the column's
			// name and type and the value editor works on that copy, except in edit mode where it
			// works on the edited query itself.
			Query query = IsQueryEnabled ? OperatorSelected.Create(dataColumn.ColumnName, dataColumn.DataType) : OperatorSelected;
			// Copies the dialog's first-position flag onto the query the editor works on.
			query.IsFirstQuery = _isFirstQuery;
			_queryViewModel = new FilteredColumnVm(this, _dataTable, FieldSelected.PropertyName, query);
			((ReactiveCommand<IRoutableViewModel, IRoutableViewModel>) Router.NavigateAndReset).Execute(_queryViewModel).Subscribe();
		}

		//******************************************************************
		protected override void OnActivated(System.Reactive.Disposables.CompositeDisposable disposables)
		{
			// Matches the preset name against each field's Header; setting FieldSelected updates
			// the bound combo, whose SelectionChanged leads to OnFieldSelectionChanged.
			if (!_columnName.IsNullOrEmpty())
				FieldSelected = Fields.Find(p => p.Header == _columnName);
		}

		//******************************************************************
		protected override void OnDeactivation()
		{
			// Drops the editor, the field list and the table when the view model deactivates.
			_queryViewModel = null;
			Fields?.Clear();
			_dataTable = null;
		}

		//******************************************************************
		private void Init()
		{
			Router = new RoutingState();
			// Every LogicalType value is offered, including none.
			Logicals = Enum.GetValues(typeof(Query.LogicalType)).Cast<Query.LogicalType>().ToList();
			CancelCmd = ReactiveCommand.Create((Unit p) => _view.Close(false));
		}

		//******************************************************************
		private void OnFieldSelectionChanged(bool isAutoOperator)
		{
			// While the selected query reports IsEditing, field changes are ignored so the query
			// under edit is not discarded.
			if (OperatorSelected is {IsEditing: true})
				return;
			DataColumn dataColumn = FieldSelectedDataColumn;
			if (dataColumn == null)
				return;
			// Clearing the stack removes the old value editor before the operators are replaced.
			Router.NavigationStack.Clear();
			OperatorSelected = null;
			_queryViewModel = null;
			// The operator list depends only on the column's DataType.
			Operators = Operator.CreateList(dataColumn.DataType);
			if (_columnName.IsNullOrEmpty())
				return;
			// Cleared here so a default operator is chosen only for the preset column, not when
			// the user later changes the field.
			_columnName = null;
			Type operatorType = Operator.GetDefaultQueryType(dataColumn.DataType);
			if (operatorType == null)
				return;
			// Selecting the default operator reaches OnOperatorSelectionChanged through the bound
			// combo, which opens its value editor.
			OperatorSelected = Operators.Find(p => p.GetType() == operatorType);
		}

		//******************************************************************
		private DataColumn FieldSelectedDataColumn => 
			GetDataColumn(FieldSelected.PropertyName);

		//******************************************************************
		private DataColumn GetDataColumn(string columnName)
		{
			int iCol = _dataTable.Columns.IndexOf(FieldSelected.PropertyName);
			// IndexOf gives -1 for an unknown name, which becomes null so callers can stop early.
			return iCol == -1 ? null : _dataTable.Columns[iCol];
		}
	}
}
