/*
 * View for the customer-information save step. Each time the view is activated, it binds the five
 * customer fields and Location two-way to text boxes. It binds FileName one-way, so the view
 * cannot edit it, along with the browse and open-location commands. All bindings are disposed when
 * the view deactivates.
 */
using System.Reactive.Disposables;
using Diag.Collect.Win.Lib;
using Diag.Ui.Dialogs;
using Diag.Collect.Win.Api.FileSystem;
using ReactiveUI;

namespace Diag.Collect.Win.Ui.Wizards.SaveWizard.SaveCustomer
{
    /// <summary>
    /// Interaction logic for SaveCustomer.xaml
    /// </summary>
    public partial class SaveCustomer : ReactiveUserControl<SaveCustomerVm>
    {
        public SaveCustomer()
        {
            InitializeComponent();

            this.WhenActivated(disposables =>
            {
                this.Bind(ViewModel, vm => vm.SdCustInfo.Name, v => v.name.Text).DisposeWith(disposables);
                this.Bind(ViewModel, vm => vm.SdCustInfo.Company, v => v.company.Text).DisposeWith(disposables);
                this.Bind(ViewModel, vm => vm.SdCustInfo.Case, v => v.caseNumber.Text).DisposeWith(disposables);
                this.Bind(ViewModel, vm => vm.SdCustInfo.Contact, v => v.contact.Text).DisposeWith(disposables);
                this.Bind(ViewModel, vm => vm.SdCustInfo.Issue, v => v.issue.Text).DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.FileName, v => v.file.Text).DisposeWith(disposables);
                // Two-way, so a typed path and one picked by the Browse command both end up in the
                // view-model's Location.
                this.Bind(ViewModel, vm => vm.Location, v => v.location.Text).DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.BrowseCmd, x => x.browse.Command).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.LocateCmd, x => x.openLocation.Command).DisposeWith(disposables);
            });
        }
    }
}
