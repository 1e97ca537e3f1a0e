/*
 * Identifies a command log by its id, scan number and product short name, and extends the queue
 * contract.
 */
using static Diag.ProductName;

namespace Diag.Database
{
    public interface ISdCmdLogInfo : IDbQueue
    {
        string SdCmdId { get; }

        int ScanId { get; }

        ProductShortName ProductShortName { get; }
    }
}
