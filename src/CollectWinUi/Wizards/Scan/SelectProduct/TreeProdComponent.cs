/*
 * Node of the product tree, either a named group or a wrapper around a product. It carries a
 * three-state check box, expansion state, and the button texts the selection step shows. Checking
 * a node copies its state to all descendants, and each ancestor then becomes true, false or null
 * depending on its children. Flatten gives the nodes in depth-first order for building flat lists.
 */
using System.Collections.Generic;
using System.Reactive;
using System.Windows;
using ReactiveUI.Fody.Helpers;
using ReactiveUI;
using Diag.Ui;

namespace Diag.Collect.Win.Ui.Wizards.Scan.SelectProduct;

public partial class TreeProdComponent : ReactiveObject
{
    public const string LoggingDisabled = "Disabled";
    public const string LoggingEnabled = "Enabled";

    /// <summary>
    /// Returns the node itself, so bindings that look for a ViewModel property get this node.
    /// </summary>
    public object ViewModel => this;

    public ReactiveCommand<Unit, Unit> CheckBoxClickCommand { get; }
    public Diag.Product? Product { get; set; }

    [Reactive]
    public bool? IsChecked { get; set; }

    [Reactive]
    public bool IsExpanded { get; set; }

    [Reactive]
    public string? LoggingButtonText { get; set; }

    [Reactive]
    public string? OptionsButtonText { get; set; }

    public string? TreeName { get; set; }

    public TreeProdComponent? Parent { get; set; }

    public FontWeight FontWeight { get; set; }

    public List<TreeProdComponent> Items { get; set; }

    public TreeProdComponent(string treeName) : this()
    {
        TreeName = treeName;
    }

    public TreeProdComponent(Diag.Product sdProduct) : this()
    {
        Product = sdProduct;
        TreeName = sdProduct.DisplayName;

        // The button texts start from the product's current logging and option state.
        LoggingButtonText = sdProduct.IsLoggingEnabled ? LoggingEnabled : LoggingDisabled;
        OptionsButtonText = sdProduct.OptionStateAsString;
    }

    /// <summary>
    /// https://learn.microsoft.com/en-us/dotnet/csharp/iterators#define-an-iterator-in-c
    /// </summary>
    public IEnumerable<TreeProdComponent> Flatten()
    {
        // Yields this node and all of its descendants, depth first.
        yield return this;
        // Pre-order walk. For a root A with children B (which has child C) and D, the order is A,
        // B, C, D.
        foreach (var items in Items)
            foreach (var child in items.Flatten())
                yield return child;
    }

    public void SetParent(TreeProdComponent treeProd)
    {
        // Sets this node's parent, then passes itself to each child, so one call on a root links
        // the whole subtree.
        Parent = treeProd;

        foreach (var item in Items)
        {
            item.SetParent(this);
        }

        // After linking, the node's check state is copied down to all descendants.
        SetIsCheckedFromParent();
    }

    /// <summary>
    /// Controls expanding the TreeView. This is a recursive function to do all levels.
    /// </summary>
    /// <param name="value"></param>
    public void SetIsExpanded(bool value)
    {
        // Only nodes that have children get IsExpanded set. Leaves keep their value.
        if (Items.Count > 0)
        {
            IsExpanded = value;
        }

        foreach (var item in Items)
        {
            item.SetIsExpanded(value);
        }
    }

    private void SetIsCheckedFromParent()
    {
        // Loop through the child nodes. 
        foreach (var item in Items)
        {
            // The value is copied as is, including null, so a partly checked parent makes its
            // whole subtree partly checked.
            item.IsChecked = IsChecked; // Set child to whatever the Parent is
            item.SetIsCheckedFromParent(); // Recurse for multi level tree
        }
    }

    private void SetParentIsChecked()
    {
        // All children true gives true, and all children false gives false. Any mix or any null
        // child gives null. With no children, TrueForAll returns true, so the result is true.
        if (Items.TrueForAll(p => p.IsChecked == true))
        {
            IsChecked = true;
        }
        else if (Items.TrueForAll(p => p.IsChecked == false))
        {
            IsChecked = false;
        }
        else
        {
            IsChecked = null;
        }

        // Recomputes each ancestor in turn up to the root.
        Parent?.SetParentIsChecked();
    }

    private void OnCheckBoxClicked()
    {
        // A click first pushes the new state down to the subtree, then updates the ancestors from
        // their children.
        SetIsCheckedFromParent();
        Parent?.SetParentIsChecked();
    }
}
