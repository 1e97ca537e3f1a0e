/*
 * Modal WPF window that shows a product tree for picking. It passes itself to its view model as
 * the IClose used to end the dialog.
 */
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Windows;
using Diag.Ui.Dialogs;
using ReactiveUI;

namespace Diag.Collect.Win.Ui.Wizards.Scan.SelectProduct.ProductPicker;
public partial class ProductPicker : IClose
{
    public ProductPicker(List<TreeProdComponent> tree) : this()
    {
        ViewModel = new ProductPickerVm(tree, this);
    }

    public ProductPicker()
    {
        InitializeComponent();
        Owner = Application.Current.MainWindow;
        Title = Diag.Properties.Current.ToolName;

        this.WhenActivated(disposables =>
        {
            // Register ProdDetailsTree here because the WPF Styles will fail to find it during InitializeComponent
            Splat.Locator.CurrentMutable.Register(() => new SelectProductTree(), typeof(IViewFor<TreeProdComponent>));

            this.OneWayBind(ViewModel, vm => vm.OkCmd, x => x.okButton.Command).DisposeWith(disposables);

            // Assigned directly instead of bound, so the tree shows the view model's TreeProds
            // collection.
            productTree.ItemsSource = ViewModel.TreeProds;
        });
    }

    public void Close(bool? result)
    {
        // DialogResult is set first, so ShowDialog returns this value to the caller.
        DialogResult = result;
        Close();
    }
}
