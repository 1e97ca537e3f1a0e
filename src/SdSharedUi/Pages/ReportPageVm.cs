/*
 * Page view model for reports, tied to the sdt file type. It holds a grid view model built over a
 * ReportDataTable for the user's data, and it opens a separate ShowReport window for each row that
 * is double-clicked.
 */
using Seltabex.Ui.CustomControls;
using System.Data;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows;
using Diag.Database;
using Diag.Ui.CustomControls;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.Pages
{
	public class ReportPageVm : PageViewModel {
        public override SdFileType ForSdFileType => SdFileType.sdt;

        [Reactive]
        public SdDataGridVm SdDataGridVm { get; set; }

        public ReportPageVm(UserData userData) : base(userData) {
            Id = "Report";
            Title = "Report";

            this.SdDataGridVm = new SdDataGridVm(new ReportDataTable(userData, null));
        }

        protected override void OnActivated(CompositeDisposable disposables) {
        }

        public void DataRowDoubleClick(DataRow dataRow) {
            // A new window is created on every double-click. Init runs before Show, so the user
            // data and row are stored before the window activates.
            var showSqlWindow = new ShowReport();
            showSqlWindow.ViewModel.Init(this.UserData, dataRow);
            showSqlWindow.Show();
        }
    }
}
