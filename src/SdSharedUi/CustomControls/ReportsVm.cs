/*
 * View model for the reports grid. It builds an SdDataGridVm over a ReportDataTable once in the
 * constructor. A double-clicked row opens a ShowReport window for that row.
 */
using Seltabex.Ui.CustomControls;
using ReactiveUI.Fody.Helpers;
using System.Data;
using System.Reactive.Disposables;
using Diag.Ui.Pages;

namespace Diag.Ui.CustomControls
{
    public class ReportsVm : ViewModel
    {
        #region Private Fields

        private UserData _userData;

        #endregion

        #region Public Properties

        [Reactive] public SdDataGridVm SdDataGridVm { get; set; }

        #endregion

        #region Constructor

        public ReportsVm(
            UserData userData,
            Script.ViewReports viewReports)
        {
            _userData = userData;

            SdDataGridVm = new SdDataGridVm(new ReportDataTable(userData, viewReports));
        }

        #endregion

        #region Methods

        protected override void OnActivated(CompositeDisposable disposables)
        {
        }

        public void DataRowDoubleClick(DataRow dataRow)
        {
            var showReport = new ShowReport();
            // The row data is passed to Init before Show, so the window opens already filled. Each
            // double-click opens a new window.
            showReport.ViewModel.Init(_userData, dataRow);
            showReport.Show();
        }

        #endregion
    }
}
