/*
 * Parses with exactly the options and epoch-time index of ParseEapLog.
 */
namespace Diag.Ui.CustomControls
{
    public class ParseDspmLog : ParseEapLog
    {
    }
}
