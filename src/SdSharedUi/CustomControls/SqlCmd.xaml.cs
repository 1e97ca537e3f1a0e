/*
 * Code-behind for a control that edits and runs a query against a DbSql. It creates its SqlCmdVm
 * and, on activation, binds the query text, execute button, result grid and result visibility to
 * it. Text edits are forwarded so that stale results get hidden.
 */
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;

namespace Diag.Ui.CustomControls;

public partial class SqlCmd
{
	public static readonly DependencyProperty DbSqlProperty = DependencyProperty.Register("DbSql", typeof(DbSql), typeof(SqlCmd));

	public DbSql DbSql
	{
		get => (DbSql)GetValue(DbSqlProperty);
		set
		{
			// Null is ignored, so a previously set DbSql stays in place.
			if (value != null)
				SetValue(DbSqlProperty, value);
		}
	}

	public SqlCmd()
	{
		InitializeComponent();

		ViewModel = new SqlCmdVm();

		this.WhenActivated(disposables =>
		 {
			 this.Bind(ViewModel, vm => vm.DbSql, v => v.DbSql)
				 .DisposeWith(disposables);
			
			 this.Bind(ViewModel, vm => vm.SdDataGridVm, v => v.sdDataGrid.ViewModel)
				 .DisposeWith(disposables);
			 
			 // ReactiveUI converts the bool to Visibility here.
			 this.OneWayBind(ViewModel, vm => vm.IsResultsDisplayed, v => v.sdDataGrid.Visibility)
				 .DisposeWith(disposables);

			 this.Bind(ViewModel, vm => vm.SqlSelect, v => v.sqlSelectTextBox.Text)
				 .DisposeWith(disposables);
			 
			 this.OneWayBind(ViewModel, vm => vm.ExecuteCmd, v => v.executeButton.Command)
				 .DisposeWith(disposables);
		 });
	}
	private void SqlSelectTextBox_OnTextChanged(object sender, TextChangedEventArgs e)
	{
		ViewModel?.TextChanged();
	}
}
