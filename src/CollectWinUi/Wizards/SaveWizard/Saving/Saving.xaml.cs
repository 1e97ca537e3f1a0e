/*
 * Code-behind for the saving step's view: while the view is active, it copies the view model's
 * FileName and Location one way into the saveFile and saveDir text boxes, and it releases both
 * bindings on deactivation.
 */
using System.Reactive.Disposables;
using System.Windows.Controls;
using ReactiveUI;

namespace Diag.Collect.Win.Ui.Wizards.SaveWizard.Saving
{
    public partial class Saving : ReactiveUserControl<SavingVm>
    {
        public Saving()
        {
            InitializeComponent();
            this.WhenActivated(disposables =>
            {
                this.OneWayBind(ViewModel, vm => vm.FileName, v => v.saveFile.Text).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.Location, v => v.saveDir.Text).DisposeWith(disposables);
            });
        }
    }
}
