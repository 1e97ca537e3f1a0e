using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;
using System.Windows;
using Diag.Ui.Dialogs;
using Diag.Ui.CustomControls;

namespace Diag.Ui.Dialogs
{
    public partial class ShowErrors : ReactiveWindow<ShowErrorsVm>, IClose
    {
        public ShowErrors()
        {
        }

        /// <summary>
        /// Takes the command ids whose failures are listed; the parameterless constructor sets up
        /// nothing.
        /// </summary>
        public ShowErrors(List<string> errorCmdIds)
        {
            InitializeComponent();

            //Place the Dialog in the middle of the applications main window
            Owner = Application.Current.MainWindow;
            Title = Diag.Properties.Current.ToolName;

            //Set up Viewmodel
            this.ViewModel = new ShowErrorsVm(errorCmdIds, this);

            //Subscribe changes in SdDataGridVm with the SdDataGrid on the dialog page
            this.WhenActivated(disposables =>
            {
                // Two-way binding hands the grid model to the grid control as its DataContext.
                this.Bind(ViewModel, vm => vm.SdDataGridVm, v => v.sdDataGridDb.DataContext).DisposeWith(disposables);
                this.OneWayBind(ViewModel, v => v.OkCmd, x => x.okButton.Command).DisposeWith(disposables);

            });
        }

        //This method is called by the ShowErrorsVm, by the Reactive command OkCmd when the OK button is pressed
        public void Close(bool? result)
        {
            // Setting DialogResult only works while the window is shown with ShowDialog.
            DialogResult = result;
            this.Close();
        }
    }
}
