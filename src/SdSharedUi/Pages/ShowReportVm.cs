/*
 * View model behind the report window. Init stores the user data and the selected row, and
 * activation sets FlowDocument from Create. The window's one-way binding then displays that
 * document.
 */
using System.Data;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Windows.Documents;
using System.Reactive;
using Diag.Ui.Dialogs;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Diag.Database;
using System.Windows;



namespace Diag.Ui.Pages
{
    public class ShowReportVm : ViewModel
    {
        IClose _close;
        UserData _userData;
        DataRow _dataRow;
        [Reactive] public FlowDocument FlowDocument { get; set; }

        public ShowReportVm(IClose close)
        {
            this._close = close;
        }

        protected override void OnActivated(CompositeDisposable disposables)
        {
            // Runs on each activation, after the opener has already called Init.
            this.FlowDocument = this.Create();
        }

        public void Init(UserData userData, DataRow dataRow)
        {
            this._userData= userData;
            this._dataRow = dataRow;
        }

        public FlowDocument Create() {
            return null;
        }
    }
}
