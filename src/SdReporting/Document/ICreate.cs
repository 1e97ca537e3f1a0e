/*
 * Runs a creation step and returns a Status from the Script namespace.
 */
using Diag.Script;

namespace Diag.Document
{
    public interface ICreate
    {
        Status OnCreate();
    }
}
