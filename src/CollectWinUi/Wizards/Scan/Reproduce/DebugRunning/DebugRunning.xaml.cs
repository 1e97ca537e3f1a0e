/*
 * The view for the running stage shows the view model's Timer text and links one button's command
 * and label to the pause/resume members.
 */
using System.Windows;
using ReactiveUI;
using System.Reactive.Disposables;
using System.Windows.Media.Animation;
using static Diag.Database.Models.DalreLin.SdLogCmd;
using Diag.Lib;

namespace Diag.Collect.Win.Ui.Wizards.Scan.Reproduce.DebugRunning;

public partial class DebugRunning : ReactiveUserControl<DebugRunningVm>
{
    
    public DebugRunning() {
        InitializeComponent();
        // These bindings exist only while the control is active, and each one is disposed when the
        // control deactivates.
        this.WhenActivated(disposables => {
            this.OneWayBind(this.ViewModel,
                    vm => vm.Timer,
                    v => v.timerValue.Text)
                .DisposeWith(disposables);
            this.OneWayBind(this.ViewModel,
                    vm => vm.PauseResumeCmd,
                    v => v.pauseResumeButton.Command)
                .DisposeWith(disposables);
            this.OneWayBind(this.ViewModel,
                    vm => vm.PauseResumeLabel,
                    v => v.pauseResumeButton.Content)
                .DisposeWith(disposables);
        });
        
    }

    
}
