/*
 * Code-behind for the view of DebugActionVm. While the view is active it binds the title, the
 * current action's product, description and running state, the command list and the action list
 * one way from the view model, and all bindings are disposed when it deactivates.
 */
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;
using System.Reactive.Disposables;

namespace Diag.Collect.Win.Ui.Wizards.Scan.Reproduce.DebugAction
{
    public partial class DebugAction : ReactiveUserControl<DebugActionVm>
    {
        public DebugAction()
        {
            InitializeComponent();

            this.WhenActivated((CompositeDisposable disposables) =>
            {
                this.OneWayBind(ViewModel, vm => vm.Title, v => v.titleBlock.Text).DisposeWith(disposables);
                // The bool running flag is bound straight to Visibility, so the current-action
                // panel shows only while actions are being run.
                this.OneWayBind(ViewModel, vm => vm.IsCurrentActionRunning, v => v.currentAction.Visibility).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.CurrentDebugActionUi.ProdComponentTitle, v => v.currentActionProduct.Text).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.CurrentDebugActionUi.Description, v => v.currentActionDescription.Text).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.DebugCmdUis, v => v.currentActionCmds.ItemsSource).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.DebugActionUis, v => v.debugActionUi.ItemsSource).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.IsCurrentActionRunning, v => v.currentAction.Visibility).DisposeWith(disposables);
            });
        }
    }
}
