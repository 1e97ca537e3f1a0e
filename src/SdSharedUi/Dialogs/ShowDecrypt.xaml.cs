/*
 * Sets up the decryption settings window: it is owned by the main window, titled with the tool
 * name and given a fresh ShowDecryptVm. Each time it is activated, it binds the item list, the
 * connect button and three radio buttons to that view model.
 */
using System.Reactive.Disposables;
using System.Windows;
 using Diag.Lib;
using Diag.Ui.Lib;
using ReactiveUI;
using Unit = System.Reactive.Unit;

namespace Diag.Ui.Dialogs
{
    /// <summary>
    /// Interaction logic for ShowDecrypt.xaml
    /// </summary>
    /// <seealso cref="ReactiveWindow{ShowDecryptVm}" />
    /// <seealso cref="System.Windows.Markup.IComponentConnector" />
    public partial class ShowDecrypt : ReactiveWindow<ShowDecryptVm>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ShowDecrypt"/> class.
        /// </summary>
        public ShowDecrypt()
        {
            InitializeComponent();
            Owner = System.Windows.Application.Current.MainWindow;
            Title = Properties.Current.ToolName;
            // The view model is assigned before WhenActivated so the bindings registered below
            // have a target; they are disposed on deactivation and made again on each activation.
            ViewModel = new ShowDecryptVm();

            this.WhenActivated(disposables =>
            {
                this.OneWayBind(ViewModel,
                    vm => vm.Items,
                    v => v.items.ItemsSource).DisposeWith(disposables);
                this.OneWayBind(ViewModel,
                    vm => vm.ConnectCmd,
                    v => v.connectButton.Command).DisposeWith(disposables);
                this.OneWayBind(ViewModel,
                    vm => vm.IsConnectEnabled,
                    v => v.connectButton.IsEnabled).DisposeWith(disposables);
                this.OneWayBind(ViewModel,
                    vm => vm.PublicCmd,
                    v => v.publicRadioButton.Command).DisposeWith(disposables);
                // Bind is two-way: the radio button's checked state and IsPublicChecked update
                // each other, while its command still comes through the one-way PublicCmd binding
                // above.
                this.Bind(ViewModel,
                    vm => vm.IsPublicChecked,
                    v => v.publicRadioButton.IsChecked).DisposeWith(disposables);
                this.OneWayBind(ViewModel,
                    vm => vm.InternalCmd,
                    v => v.internalRadioButton.Command).DisposeWith(disposables);
                this.Bind(ViewModel,
                    vm => vm.IsInternalChecked,
                    v => v.internalRadioButton.IsChecked).DisposeWith(disposables);
                this.OneWayBind(ViewModel,
                    vm => vm.IsInternalAvailable,
                    v => v.internalRadioButton.Visibility).DisposeWith(disposables);
                // The disable option follows the same pattern as the public one: its command is
                // bound one way and its checked state both ways to IsDisabledChecked.
                this.OneWayBind(ViewModel,
                    vm => vm.DisableCmd,
                    v => v.disableRadioButton.Command).DisposeWith(disposables);
                this.Bind(ViewModel,
                    vm => vm.IsDisabledChecked,
                    v => v.disableRadioButton.IsChecked).DisposeWith(disposables);
            });
        }
    }
}
