/*
 * Shows a SQLite file by handing the view model's DbSql to two child controls, sqlData and sqlCmd,
 * so both work on the same database. The bindings last only while the view is active.
 */
using System.Reactive.Disposables;
using ReactiveUI;

namespace Diag.Ui.CustomControls
{
    public partial class EditorSql : ReactiveUserControl<EditorSqlVm>
    {
        public EditorSql()
        {
            InitializeComponent();

            this.WhenActivated(disposables =>
            {
                this.OneWayBind(ViewModel,
                        vm => vm.DbSql,
                        v => v.sqlData.DbSql)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel,
                        vm => vm.DbSql,
                        v => v.sqlCmd.DbSql)
                    .DisposeWith(disposables);
            });
        }
    }
}
