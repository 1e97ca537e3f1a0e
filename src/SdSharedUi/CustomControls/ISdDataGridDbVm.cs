/*
 * Exposes the implementer's SdDataGridDbVm through a read-only property.
 */
namespace Diag.Ui.CustomControls
{
    public interface ISdDataGridDbVm
    {
        SdDataGridDbVm SdDataGridDbVm { get; }
    }
}
