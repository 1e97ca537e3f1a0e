/*
 * Lets a document element report, as a boolean, whether its condition holds.
 */
namespace Diag.Document
{
    public interface IConditional
    {
        bool IsCondition();
    }
}
