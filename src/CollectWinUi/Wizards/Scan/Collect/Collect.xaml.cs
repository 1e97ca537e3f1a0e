/*
 * Shows the progress of a collection run by binding, while the control is active, its title and
 * status texts, an error panel, a message list and a progress bar to CollectVm properties. Each
 * binding is added to the activation's disposables, so all of them are torn down when the control
 * deactivates and set up again on the next activation.
 */
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Diag.Collect.Services;
using Diag.Collect.Win.Ui.Wizards.ForSupportWizard;

namespace Diag.Collect.Win.Ui.Wizards.Scan.Collect
{
    ///<summary> Interaction logic for Collect.xaml </summary>
    public partial class Collect : ReactiveUserControl<CollectVm>
    {
        /// <summary>Constructor</summary>
        public Collect()
        {
            InitializeComponent();
            this.WhenActivated(disposables =>
            {
                this.Bind(this.ViewModel, vm => vm.SectionTitle, v => v.sectionTitle.Text).DisposeWith(disposables);
                // The converter turns IsScanError into a Visibility, so the error panel appears
                // only while the view model reports a scan error.
                this.Bind(this.ViewModel, vm => vm.IsScanError, v => v.scanErrorStackPanel.Visibility, null, new BooleanToVisibilityTypeConverter()).DisposeWith(disposables);
                this.Bind(this.ViewModel, vm => vm.ScanCancelText, v => v.scanCancelTextBlock.Text).DisposeWith(disposables);
                this.Bind(this.ViewModel, vm => vm.ScanErrorText, v => v.scanErrorTextBlock.Text).DisposeWith(disposables);
                this.Bind(this.ViewModel, vm => vm.CollectionStatusTitle, v => v.collectionStatusTitle.Text).DisposeWith(disposables);
                this.Bind(this.ViewModel, vm => vm.SecondsTitle, v => v.secondsTitle.Text).DisposeWith(disposables);
                this.Bind(this.ViewModel, vm => vm.Seconds, v => v.secondsStr.Text).DisposeWith(disposables);
                this.Bind(this.ViewModel, vm => vm.CountOfYStr, v => v.countOfYStr.Text).DisposeWith(disposables);
                // One-way: the list box displays the view model's Messages but never writes back
                // to it.
                this.OneWayBind(this.ViewModel, vm => vm.Messages, view => view.listBox.ItemsSource).DisposeWith(disposables);
                // Maximum and Value together set how full the bar is; for example, CmdsTotal 40
                // and CmdsCount 10 show a quarter-full bar.
                this.OneWayBind(this.ViewModel, vm => vm.CmdsTotal, view => view.totalProgress.Maximum).DisposeWith(disposables);
                this.OneWayBind(this.ViewModel, vm => vm.CmdsCount, view => view.totalProgress.Value).DisposeWith(disposables);
            });
        }
    }
}
