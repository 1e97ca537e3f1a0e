/*
 * Distinguishes items processed after a command from items processed by it. Zero, the default, is
 * AfterCmd.
 */
namespace Diag.Script
{
    public enum ItemsProcessedType
    {
        AfterCmd = 0,
        ByCmd = 1,
    }
}
