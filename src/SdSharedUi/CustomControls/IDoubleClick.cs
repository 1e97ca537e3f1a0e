/*
 * Defines a single callback that an implementer runs when double-clicked.
 */
namespace Diag.Ui.CustomControls
{
    public interface IDoubleClick
    {
        void DoubleClicked();
    }
}
