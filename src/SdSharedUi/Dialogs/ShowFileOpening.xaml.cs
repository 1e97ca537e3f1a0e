using System.Reactive.Disposables;
using ReactiveUI;
using System.IO;
using System.Windows;

namespace Diag.Ui.Dialogs
{
    public partial class ShowFileOpening : ReactiveWindow<ShowFileOpeningVm>, IClose
    {
        public ShowFileOpening()
        {
            InitializeComponent();

            //Place the Dialog in the middle of the applications main window
            Owner = Application.Current.MainWindow;
            Title = Diag.Properties.Current.ToolName;

            //Set up Viewmodel
            ViewModel = new ShowFileOpeningVm(this);

            //Subscribe changes in Viewmodel with view
            this.WhenActivated(disposables =>
            {
                // One-way bindings; the texts only change when the model's File or Status changes.
                this.OneWayBind(ViewModel, vm => vm.Status, v => v.statusTextBlock.Text).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.File, v => v.fileTextBlock.Text).DisposeWith(disposables);
            });
        }

        public void Close(bool? result)
        {
            DialogResult = result;
            this.Close();
        }

    }
}
