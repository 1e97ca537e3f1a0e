/*
 * Hosts the child view model that the reproduce step is currently showing, so each stage swap in
 * ReproduceVm changes the inner control's content.
 */
using System.Windows;
using ReactiveUI;
using System.Reactive.Disposables;

namespace Diag.Collect.Win.Ui.Wizards.Scan.Reproduce
{
    /// <summary>
    /// Interaction logic for Reproduce.xaml.
    /// </summary>
    public partial class Reproduce : ReactiveUserControl<ReproduceVm>
    {
        public Reproduce() {
            InitializeComponent();
            this.WhenActivated(disposables => {
                this.OneWayBind(this.ViewModel,
                        vm => vm.ViewModel,
                        v => v.viewModel.ViewModel)
                    .DisposeWith(disposables);
            });
        }
    }
}
