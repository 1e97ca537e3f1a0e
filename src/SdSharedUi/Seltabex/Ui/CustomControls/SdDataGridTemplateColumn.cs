/*
 * Template column that binds each generated cell's ContentPresenter content to the row property
 * named by ColumnName, so the CellTemplate gets that one value rather than the whole row.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Seltabex.Ui.CustomControls
{
    public class SdDataGridTemplateColumn : DataGridTemplateColumn
    {
        public string ColumnName { get; set; }

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            ContentPresenter contentPresenter = (ContentPresenter)base.GenerateElement(cell, dataItem);
            BindingOperations.SetBinding(contentPresenter, ContentPresenter.ContentProperty, new Binding(ColumnName));
            return contentPresenter;
        }
    }
}
