/*
 * Code-behind for a control that lists the tables of a DbSql and shows the selected table in a
 * data grid. On activation it binds the DbSql, the table name list, the selected index and the
 * grid view model to a SqlDataVm.
 */
using System.Reactive.Disposables;
using System.Windows;
using ReactiveUI;

namespace Diag.Ui.CustomControls;

public partial class SqlData
{
	public static readonly DependencyProperty DbSqlProperty = DependencyProperty.Register("DbSql", typeof(DbSql), typeof(SqlData));

	public DbSql DbSql
	{
		get => (DbSql)GetValue(DbSqlProperty);
		set
		{
			// Null is ignored, keeping the previous DbSql.
			if (value != null)
				SetValue(DbSqlProperty, value);
		}
	}

	public SqlData()
	{
		InitializeComponent();

		ViewModel = new SqlDataVm();

		this.WhenActivated(disposables =>
		 {
			 this.Bind(ViewModel, vm => vm.DbSql, v => v.DbSql)
				 .DisposeWith(disposables);
			 
			 this.OneWayBind(ViewModel, vm => vm.TableNames, v => v.listView.ItemsSource)
				 .DisposeWith(disposables);
			
			 this.Bind(ViewModel, vm => vm.TableNamesSelectedIndex, v => v.listView.SelectedIndex)
				 .DisposeWith(disposables);
			
			 this.Bind(ViewModel, vm => vm.SdDataGridVm, v => v.sdDataGrid.ViewModel)
				 .DisposeWith(disposables);
		 });
	}
}
