/*
 * Hosts the optional commands page, creating its view model from the current user data and binding
 * its OptionalCmds list to the data grid while the page is active.
 */
using System.Reactive.Disposables;
using ReactiveUI;

namespace Diag.Ui.Pages
{
    public partial class OptionalCmds
    {
        public OptionalCmds()
        {
            InitializeComponent();
            ViewModel = new OptionalCmdsVm(Diag.Properties.Current.UserData);
            
            this.WhenActivated(disposables =>
            {
                this.OneWayBind(ViewModel, vm => vm.OptionalCmds, v => v.optionalCmdsDataGrid.ItemsSource)
                    .DisposeWith(disposables);
            });
        }
    }
}
