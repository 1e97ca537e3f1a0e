/*
 * Signature for background work that gets a CancellationToken to watch for cancellation.
 */
using System.Threading;

namespace Diag.Ui.Dialogs.ShowProgress
{
    public delegate void BackGroundTask(CancellationToken token);
}
