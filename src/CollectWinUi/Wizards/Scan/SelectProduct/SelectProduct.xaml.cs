/*
 * View for SelectProductVm. While the view is active, it pushes view-model state into its controls
 * through one-way ReactiveUI bindings: logging visibility, enable-all and disable-all commands,
 * the product list, the customize command, and the options status text with its visibility and
 * colour. Three button click handlers take the TreeProdComponent stored in the clicked button's
 * Tag and hand it to the matching view-model method.
 */
using System.Reactive.Disposables;
using Diag;
using ReactiveUI;

namespace Diag.Collect.Win.Ui.Wizards.Scan.SelectProduct
{
    /// <summary>
    /// Interaction logic for SelectProduct.xaml
    /// </summary>
    public partial class SelectProduct : ReactiveUserControl<SelectProductVm>
    {
        public SelectProduct()
        {
            InitializeComponent();
            // Bindings are created on each activation. DisposeWith tears them down on
            // deactivation, so reactivating the view does not stack duplicate bindings.
            this.WhenActivated(
                (CompositeDisposable disposables) =>
                {
                    this.OneWayBind(ViewModel,
                            vm => vm.IsAllProductLoggingVisible,
                            v => v.allProductLoggingStackPanel.Visibility)
                        .DisposeWith(disposables);
                    this.OneWayBind(ViewModel,
                            vm => vm.EnableAllCmd,
                            v => v.enableAllProductLoggingButton.Command)
                        .DisposeWith(disposables);
                    this.OneWayBind(ViewModel,
                            vm => vm.DisableAllCmd,
                            v => v.disableAllProductLoggingButton.Command)
                        .DisposeWith(disposables);
                    // Three bindings target the same optionsStatus element: its text, its
                    // visibility and its foreground colour.
                    this.OneWayBind(ViewModel,
                            vm => vm.OptionsStatus,
                            v => v.optionsStatus.Text)
                        .DisposeWith(disposables);
                    // The product collection becomes the items source, so each item is rendered by
                    // whatever item template the XAML defines for it.
                    this.OneWayBind(ViewModel,
                            vm => vm.Products,
                            v => v.products.ItemsSource)
                        .DisposeWith(disposables);
                    this.OneWayBind(ViewModel,
                            vm => vm.CustomizeCmd,
                            v => v.customizeButton.Command)
                        .DisposeWith(disposables);
                    this.OneWayBind(ViewModel,
                            vm => vm.IsOptionsStatusVisible,
                            v => v.optionsStatus.Visibility)
                        .DisposeWith(disposables);
                    this.OneWayBind(ViewModel,
                            vm => vm.OptionsStatusColor,
                            v => v.optionsStatus.Foreground)
                        .DisposeWith(disposables);
                });
            
        }

        /// <summary>
        /// The handler relies on the XAML putting the row's TreeProdComponent into the button's
        /// Tag. A sender that is not a Button, or a Tag of another type, is ignored. When no view
        /// model is attached, the null-conditional call does nothing.
        /// </summary>
        private void LoggingButtonOnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var button = sender as System.Windows.Controls.Button;
            if (button is null)
                return;

            var treeProdComp = button.Tag as TreeProdComponent;
            if( !(treeProdComp is null ) )
                ViewModel?.OnLoggingButton(treeProdComp);
        }
        
        /// <summary>
        /// Same Tag lookup as the logging button, but it forwards to the view model's
        /// logging-options handler.
        /// </summary>
        private void LoggingOptionsButtonOnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var button = sender as System.Windows.Controls.Button;
            if (button is null)
                return;

            var treeProdComp = button.Tag as TreeProdComponent;
            if (!(treeProdComp is null))
                ViewModel?.OnLoggingOptionsButton(treeProdComp);
        }

        /// <summary>
        /// Same Tag lookup again, forwarding to the view model's product-options handler.
        /// </summary>
        private void OptionsButtonOnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var button = sender as System.Windows.Controls.Button;
            if (button is null)
                return;

            var treeProdComp = button.Tag as TreeProdComponent;
            if (!(treeProdComp is null))
                ViewModel?.OnOptionsButton(treeProdComp);
        }
    }
}
