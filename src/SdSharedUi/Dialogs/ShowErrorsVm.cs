using Seltabex.Ui.CustomControls;
using System;
using System.IO;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Documents;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Script;
using Diag.Ui.CustomControls;
using Ookii.Dialogs.Wpf;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Collections.Generic;
using System.Text;
using Seltabex.Database;

namespace Diag.Ui.Dialogs
{
    /// <summary>
    /// Lists the SdCmdLog rows that are view errors for the given command ids.
    /// </summary>
    public class ShowErrorsVm : ViewModel
    {
        [Reactive]
        public Seltabex.Ui.CustomControls.SdDataGridVm SdDataGridVm { get; set; }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> OkCmd { get; set; }

        private List<string> _errorCmdIds;
        IClose _view;

        //This is the constructor called from ShowErrors.xaml.cs which has a List of SdCmdLog _localIds
        //and the dialog page 
        public ShowErrorsVm(List<string> errorCmdIds, IClose view)
        {
            _errorCmdIds = errorCmdIds;
            _view = view;
        }

        protected override void OnActivated(CompositeDisposable disposables)
        {
            //Create a SdDataGridVm which will be bound with a SdDataGrid
            SdDataGridVm = CreateSdDataGridVm();
            //Reactive command connected to the OK button
            OkCmd = ReactiveCommand.Create<System.Reactive.Unit>((System.Reactive.Unit p) =>
            {
                _view.Close(true);
            });
        }

        private SdDataGridVm CreateSdDataGridVm()
        {
            //Select the columns that will show in the datagrid
            var dbColumns = new List<DbColumn>()
            {
                new DbColumn("Type"),
                new DbColumn("SdCmdId"),
                new DbColumn("ErrorMessage"),
                new DbColumn("Message")
            };

            var userData = Diag.Properties.Current.UserData;
            // The query object is kept so its filter can still be set after the data table is
            // created from it.
            var viewDbDataGrid = new ViewDbDataGrid(string.Empty, new DbRealmQuery(typeof(SdCmdLog), dbColumns));

            var returnSdDataGridVm = new SdDataGridVm(new DbDataTable(userData.DbConfig, userData.DecryptionKey, viewDbDataGrid));

            //If no errors - which should not happen
            if (_errorCmdIds.Count == 0)
            {
                // With an empty id list the query is left unfiltered, so every SdCmdLog row is
                // shown.
                return returnSdDataGridVm;
            }

            var stringBuilder = new StringBuilder();
            
            foreach (var sdCmdId in _errorCmdIds)
            {
                // Each id is quoted into the query text, e.g. ids A and B give "SdCmdId == 'A' OR
                // SdCmdId == 'B'".
                stringBuilder.AppendDelimited($"SdCmdId == '{sdCmdId}'", " OR ");
            }

            //The query will be SdCmdId ==  xxx OR SdCmdId == xxx OR SdCmdId == xxx ... and IsViewError is true
            viewDbDataGrid.DbQuery.IsFiltered = true;
            // The brackets keep the OR group together, so IsViewError applies to every id and not
            // only the last one.
            viewDbDataGrid.DbQuery.Where = $"({stringBuilder.ToString()}) AND IsViewError == true";

            return returnSdDataGridVm;
        }
    }
}
