/*
 * Shows the progress and result of extracting archive files. The window creates its view model and
 * passes itself as the IClose target, so the view model's OK command can close it. Bindings made
 * on activation flip between the extracting panel and the finished panel using IsExtracting with
 * opposite visibility hints. They route one Title to both panels' status text and show the error
 * box only when IsErrors is set.
 */
using ReactiveUI;
using System.Reactive.Disposables;
using System.Windows;
namespace Diag.Ui.Dialogs
{
    public partial class ShowArchiveExtract : ReactiveWindow<ShowArchiveExtractVm>, IClose
    {
        public ShowArchiveExtract()
        {
            InitializeComponent();
            Owner = System.Windows.Application.Current.MainWindow;
            Title = Properties.Current.ToolName;

            // The caller must set ArchiveExtracts, Dest and UserData on this view model before the
            // window activates, because activation reads the list and starts extraction.
            ViewModel = new ShowArchiveExtractVm(this);
            
            this.WhenActivated(disposables =>
            {
                this.OneWayBind(ViewModel, vm => vm.IsExtracting, v => v.extractingDockPanel.Visibility, BooleanToVisibilityHint.None).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.Title, v => v.titleTextBlock.Text).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.File, v => v.filenameTextBlock.Text).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.Size, v => v.sizeTextBlock.Text).DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.IsExtracting, v => v.extractedDockPanel.Visibility, BooleanToVisibilityHint.Inverse).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.Title, v => v.statusTextBlock.Text).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.IsErrors, v => v.errorsStackPanel.Visibility, BooleanToVisibilityHint.None).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.Errors, v => v.errorTextBox.Text).DisposeWith(disposables);
                this.OneWayBind(ViewModel, x => x.OkCmd, x => x.okButton.Command).DisposeWith(disposables);
            });
        }

        /// <summary>
        /// Satisfies IClose for the view model; the result value is ignored and the window simply
        /// closes.
        /// </summary>
        public void Close(bool? result) => Close();
    }
}
