/*
 * Code-behind for the status bar view. It creates its own DiagStatusBarVm and, on each activation,
 * binds the view model's Mode, TimeZone and Status strings one way into three text blocks. The
 * bindings are released when the view deactivates.
 */
using ReactiveUI;
using System.Reactive.Disposables;

namespace Diag.Ui.Pages
{
    public partial class DiagStatusBar
    {
        public DiagStatusBar()
        {
            InitializeComponent();

            // The view model is created here and not injected, so every status bar instance has
            // its own view model and its own subscription to the open-file event.
            ViewModel = new DiagStatusBarVm();

            this.WhenActivated((CompositeDisposable disposables) =>
            {
                this.OneWayBind(ViewModel,
                    vm => vm.Mode,
                    v => v.modeTextBlock.Text)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel,
                    vm => vm.TimeZone,
                    v => v.timeZoneTextBlock.Text)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel,
                    vm => vm.Status,
                    v => v.statusTextBlock.Text)
                    .DisposeWith(disposables);
            });
        }
    }
}
