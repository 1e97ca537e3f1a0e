/*
 * A dialog for the agent's dump type and EDR RocksDb collection options. On activation, the radio
 * buttons and check box are bound two-way to the view model, and the OK button to OkCmd. The
 * caller sets the view model flags before ShowDialog and reads them back after a true result.
 */
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Collect.Products.Win.Sea.OptionsUi
{
    /// <summary>
    /// Interaction logic for SeaOptionsUi.xaml
    /// </summary>
    public partial class SeaOptionsUi : Ui.Dialogs.IClose
    {
        public SeaOptionsUi()
        {
            InitializeComponent();
            // Owned by the main window, so the dialog stays above it.
            Owner = System.Windows.Application.Current.MainWindow;
            Title = Properties.Current.ToolName;
            // The view model is set before the activation bindings that read it.
            ViewModel = new SeaOptionsUiVm(this);

            // The bindings are disposed on deactivation through DisposeWith.
            this.WhenActivated(disposables =>
            {
                this.Bind(ViewModel, vm => vm.IsMiniDmp, v => v.miniDmpRadioButton.IsChecked).DisposeWith(disposables);
                this.Bind(ViewModel, vm => vm.IsFullDmp, v => v.fullDmpRadioButton.IsChecked).DisposeWith(disposables);
                this.Bind(ViewModel, vm => vm.IsEdrRocksDbCollected, v => v.edrRocksDbCollection.IsChecked).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.OkCmd, v => v.okButton.Command).DisposeWith(disposables);
            });
        }

        /// <summary>
        /// The result set here is what ShowDialog returns to the caller.
        /// </summary>
        public void Close(bool? result)
        {
            DialogResult = result;
            Close();
        }
    }

    public class SeaOptionsUiVm : Ui.ViewModel
    {
        private SeaOptionsUi _seaOptionsUi;

        [Reactive]
        public bool IsMiniDmp { get; set; }

        [Reactive]
        public bool IsFullDmp { get; set; }

        [Reactive]
        public bool IsEdrRocksDbCollected { get; set; }
        
        public ReactiveCommand<Unit, Unit> OkCmd { get; set; }

        public SeaOptionsUiVm(SeaOptionsUi seaOptionsUi)
        {
            _seaOptionsUi = seaOptionsUi;
        }

        protected override void OnActivated(System.Reactive.Disposables.CompositeDisposable disposables)
        {
            // OkCmd stays null until OnActivated runs; the Unit argument is ignored and the dialog
            // closes with true.
            OkCmd = ReactiveCommand.Create<Unit>(p =>
            {
                _seaOptionsUi.Close(true);
            });
        }
    }
}
