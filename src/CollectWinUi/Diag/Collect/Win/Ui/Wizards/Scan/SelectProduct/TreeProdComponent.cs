using System.Collections.Generic;
using ReactiveUI;

namespace Diag.Collect.Win.Ui.Wizards.Scan.SelectProduct;

public partial class TreeProdComponent
{
    /// <summary>
    /// Every node starts without children; the check box command pushes a click down to the
    /// children and up to the ancestors.
    /// </summary>
    private TreeProdComponent()
    {
        Items = new List<TreeProdComponent>();
        CheckBoxClickCommand = ReactiveCommand.Create(OnCheckBoxClicked);
    }
}
