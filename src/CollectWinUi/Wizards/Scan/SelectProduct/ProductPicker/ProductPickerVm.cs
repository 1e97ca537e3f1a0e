/*
 * View model for the product picker. It loads the given tree roots, and its OK command copies each
 * node's check state into its product's IsSelected across the whole tree, then closes the view
 * with a true result.
 */
using System.Collections.Generic;
using System.Reactive;
using DynamicData.Binding;
using ReactiveUI;
using Diag.Ui;
using Diag.Ui.Dialogs;

namespace Diag.Collect.Win.Ui.Wizards.Scan.SelectProduct.ProductPicker;

public class ProductPickerVm : ViewModel
{
    public ReactiveCommand<Unit, Unit> OkCmd { get; set; } = null!;

    public IObservableCollection<TreeProdComponent> TreeProds { get; set; } = new ObservableCollectionExtended<TreeProdComponent>();
    private IClose _view;

    public ProductPickerVm(List<TreeProdComponent> tree, IClose view)
    {
        TreeProds.Load(tree);
        _view = view;
    }

    protected override void OnActivated(System.Reactive.Disposables.CompositeDisposable disposables)
    {
        OkCmd = ReactiveUI.ReactiveCommand.Create((Unit p) =>
        {
            foreach (var treeProd in TreeProds)
            {
                Update(treeProd.Items);
            }

            _view.Close(true);
        });
    }

    private void Update(List<TreeProdComponent> items)
    {
        foreach (var item in items)
        {
            // Children are handled before the node itself, so every depth below the roots is
            // reached.
            Update(item.Items);
            if (item.Product != null)
            {
                // A partly checked node (null) counts as not selected.
                var isChecked = item.IsChecked ?? false;
                item.Product.IsSelected = isChecked;
            }
        }
    }
}
