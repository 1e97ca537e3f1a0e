/*
 * Code-behind for the log files view. It takes its ViewModel from the DataContext, either a
 * LogFilesTabVm holding a LogFilesVm or a LogFilesVm directly. While active, it binds the view
 * model's SdDataGridVm to the grid's DataContext.
 */
using ReactiveUI;
using System.Reactive.Disposables;
using System.Windows;
using Diag.Ui.CustomControls.Parser;
using Diag.Ui.Pages;

namespace Diag.Ui.CustomControls
{
    /// <summary>
    /// Interaction logic for Logfiles.xaml
    /// </summary>
    public partial class LogFiles : ReactiveUserControl<LogFilesVm>
    {
        #region Constructor

        public LogFiles()
        {
            InitializeComponent();

            // Set dataContext
            //
            DataContextChanged += ViewDataContextChanged;

            this.WhenActivated(disposables =>
            {
                // Bind DataGrid
                //
                this
                    .Bind(ViewModel, vm => vm.SdDataGridVm, v => v.sdDataGrid.DataContext)
                    .DisposeWith(disposables);
            });
        }

        private void ViewDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DataContext == null)
            {
                // A null DataContext unsubscribes this handler, so later DataContext changes no
                // longer set ViewModel.
                DataContextChanged -= ViewDataContextChanged;
                return;
            }

            // DataContexts of any other type leave ViewModel unchanged.
            if (DataContext is LogFilesTabVm tabVm)
            {
                ViewModel = tabVm.LogFilesVm;
            }
            else if (DataContext is LogFilesVm logFilesVm)
            {
                ViewModel = logFilesVm;
            }
        }
        #endregion
    }
}
