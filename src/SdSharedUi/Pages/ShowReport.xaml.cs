/*
 * Report window that shows a flow document. It is owned by the application's main window and
 * creates its own view model, giving itself as the IClose handle. On activation it one-way binds
 * the view model's document into the viewer.
 */
using Diag.Ui.Dialogs;
using ReactiveUI;
using System.Reactive.Disposables;
using System.Windows;



using System.Windows.Controls;

namespace Diag.Ui.Pages
{
    public partial class ShowReport : ReactiveWindow<ShowReportVm>, IClose
    {
        public ShowReport()
        {
            InitializeComponent();

            this.Owner = Application.Current.MainWindow;
            this.Title = Properties.Current.ToolName;

            ViewModel = new ShowReportVm(this);

            this.WhenActivated(disposables => {
                this.OneWayBind(ViewModel, vm => vm.FlowDocument, v => v.flowDocument.Document).DisposeWith(disposables);
            });

        }

        /// <summary>
        /// Gives the view model a way to close the window with a dialog result through IClose.
        /// </summary>
        public void Close(bool? result)
        {
            DialogResult = result;
            Close();
        }

    }
}
