/*
 * Exposes the implementer's SdDataGridVm, from Seltabex.Ui.CustomControls, read-only.
 */
using Seltabex.Ui.CustomControls;

namespace Diag.Ui.CustomControls
{
    public interface ISdDataGridVm
    {
        SdDataGridVm SdDataGridVm { get; }
    }
}
