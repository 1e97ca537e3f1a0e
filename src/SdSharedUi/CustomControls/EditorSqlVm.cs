/*
 * Wraps a SQLite file path in a DbSql for EditorSql to show.
 */
using System.Reactive.Disposables;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.CustomControls
{
    public class EditorSqlVm : ViewModel
    {
        private DbSql _dbSql;

        [Reactive] public DbSql DbSql { get; set; }

        public EditorSqlVm(string file)
        {
            _dbSql = new DbSql(file);
        }

        /// <summary>
        /// The DbSql is built in the constructor but published only on activation, once the view's
        /// bindings are in place.
        /// </summary>
        protected override void OnActivated(CompositeDisposable disposables)
        {
            DbSql = _dbSql;
        }
    }
}
