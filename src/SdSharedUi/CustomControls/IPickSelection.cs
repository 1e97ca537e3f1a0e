/*
 * Reads or replaces the chosen PickItem, and reports single-selection mode.
 */
namespace Diag.Ui.CustomControls
{
    public interface IPickSelection
    {
        PickItem Selected { get; set; }
        bool IsSingleSelection { get; }
    }
}
