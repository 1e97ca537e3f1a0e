/*
 * Code-behind for the save-type choice view: while the view is active, it binds two radio buttons
 * and their title and description texts to SelectSaveVm, and it disposes every binding when the
 * view deactivates.
 */
using System.Reactive.Disposables;
using System.Windows.Controls;
using ReactiveUI;

namespace Diag.Collect.Win.Ui.Wizards.SaveWizard.SelectSave
{
    public partial class SelectSave : ReactiveUserControl<SelectSaveVm>
    {
        public SelectSave()
        {
            InitializeComponent();
            this.WhenActivated(disposables =>
            {
                // This binding is two-way, so clicking a radio button sets the view model flag
                // that SelectSaveVm reacts to by rebuilding the wizard steps, and flags changed in
                // code flow back to the buttons.
                this.Bind(ViewModel, vm => vm.IsWolkenSelected, v => v.wolkenRadioButton.IsChecked).DisposeWith(disposables);
                // The titles and texts are one-way because the view model sets them once in its
                // constructor and the view only displays them.
                this.OneWayBind(ViewModel, vm => vm.WolkenTitle, v => v.wolkenTitle.Text).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.WolkenText, v => v.wolkenText.Text).DisposeWith(disposables);

                this.Bind(ViewModel, vm => vm.IsSaveSelected, v => v.saveRadioButton.IsChecked).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.SaveTitle, v => v.saveTitle.Text).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.SaveText, v => v.saveText.Text).DisposeWith(disposables);
            });
        }
    }
}
