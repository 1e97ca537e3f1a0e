/*
 * Code-behind for the logging step's view. It shows the view model's logging status and product
 * list, and passes a product button click to the view model's OnLoggingButton.
 */
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using Diag.Collect.Win.Ui.Wizards.Scan.SelectProduct;
using DynamicData.Binding;
using ReactiveUI;

namespace Diag.Collect.Win.Ui.Wizards.Scan.SelectLoggingProduct;

public partial class SelectLoggingProduct : ReactiveUserControl<SelectLoggingProductVm>
{
    public SelectLoggingProduct()
    {
        InitializeComponent();
        this.WhenActivated(disposables =>
        {
            this.OneWayBind(ViewModel, vm => vm.LoggingStatus, v => v.loggingStatus.Text)
                .DisposeWith(disposables);
            this.OneWayBind(ViewModel, vm => vm.Products, v => v.products.ItemsSource)
                .DisposeWith(disposables);
        });
    }

    /// <summary>
    /// The clicked product is read from the button's Tag. Clicks from anything other than a Button,
    /// or a button whose Tag is not a TreeProdComponent, are ignored.
    /// </summary>
    private void LoggingButtonOnClick(object sender, RoutedEventArgs e)
    {
        if (sender is not Button button)
        {
            return;
        }

        if (button.Tag is TreeProdComponent treeProdComponent)
        {
            // The null check covers a click arriving before a view model is set.
            ViewModel?.OnLoggingButton(treeProdComponent);
        }
    }
}
