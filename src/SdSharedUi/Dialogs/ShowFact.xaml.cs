using System.Reactive.Disposables;
using System.Windows;
using ReactiveUI;

namespace Diag.Ui.Dialogs
{
    /// <summary>
    /// Interaction logic for ShowFact.xaml
    /// </summary>
    public partial class ShowFact : ReactiveWindow<ShowFactVm>, IClose
    {
        public ShowFact()
        {
            InitializeComponent();

            //Place the Dialog in the middle of the applications main window
            Owner = Application.Current.MainWindow;
            Title = Diag.Properties.Current.ToolName;

            //Set up Viewmodel
            ViewModel = new ShowFactVm();

            //Set the FactVM with the SdFactVm which is in the Fact.xaml
            //We need this instead of normal binding as Fact.xaml is inside a xaml the dialogpage
            ViewModel.FactVm = fact.ViewModel;

            //Subscribe changes in Viewmodel with view
            this.WhenActivated(disposables =>
            {
                // Two-way binding keeps the control's model and FactVm the same object.
                this.Bind(ViewModel, vm => vm.FactVm, v => v.fact.ViewModel).DisposeWith(disposables);
            });
        }

        public void Close(bool? result)
        {
            DialogResult = result;
            this.Close();
        }
    }
}
