/*
 * Shows all facts of the open file in a grid and opens a fact in a dialog when its row is
 * double-clicked.
 */
using Seltabex.Ui.CustomControls;
using System.Reactive.Disposables;
using System.Windows;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Ui.CustomControls;
using Diag.Ui.Dialogs;
using ReactiveUI.Fody.Helpers;
using System.Data;

namespace Diag.Ui.Pages
{
    public class FactsPageVm : PageViewModel
    {
        /// <summary>The file type this page is for.</summary>
        public override SdFileType ForSdFileType => SdFileType.DalreLinDatabase;
        /// <summary>The selected datagrid view model.</summary>
        [Reactive] public SdDataGridVm SdDataGridVm { get; set; }

        /// <summary>Constructor.</summary>
        public FactsPageVm(UserData userData) : base(userData)
        {
            Id = "Facts";
            Title = "Facts";
        }
        /// <summary>Activate Event.</summary>
        protected override void OnActivated(CompositeDisposable disposables)
        {
            // A new grid view-model is built on every activation. It is given no view, so the
            // facts of every product are listed.
            SdDataGridVm = new SdDataGridVm(new FactsDataTable(UserData, null));
        }
        /// <summary>Handle a datagrid row being double clicked.</summary>
        public void DataRowDoubleClick(DataRow dataRow)
        {
            using (var dbReader = UserData.DbFile.GetDbReader())
            {
                // Column 4 is the Id column written by FactsDataTable; a value that is not a
                // string gives a null id.
                var id = dataRow[4] as string;
                var sdFact = dbReader.Find<SdFact>(id);
                if (sdFact == null)
                {
                    // A row whose fact cannot be found shows a message box instead of a dialog.
                    MessageBox.Show("Unable to find the SdFact with ID: " + id);
                    return;
                }

                var showFact = new ShowFact();
                // The dialog gets the Clone() result rather than the object read through dbReader,
                // which is disposed when this block ends.
                showFact.ViewModel.Init(sdFact.Clone(), UserData);
                showFact.Show();
            }
        }
    }
}
