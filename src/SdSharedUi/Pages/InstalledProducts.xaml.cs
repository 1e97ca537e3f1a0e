/*
 * Builds the installed-products page's view model from shared user data and, while the page is
 * active, shows that model's product rows in the products list.
 */
using System.Reactive.Disposables;
using ReactiveUI;
using UserControl=System.Windows.Controls.UserControl;

namespace Diag.Ui.Pages
{
    public partial class InstalledProducts
    {
        public InstalledProducts()
        {
            InitializeComponent();
            // The view model reads the shared user data once, at construction.
            ViewModel = new InstalledProductsVm(Diag.Properties.Current.UserData);

            this.WhenActivated(disposables =>
            {
                // The binding is disposed on deactivation, so each activation binds again.
                this.OneWayBind(ViewModel, vm => vm.Products, v => v.products.ItemsSource)
                    .DisposeWith(disposables);
            });
        }
    }
}
