/*
 * A single method that callers invoke to check for cancellation; it returns nothing.
 */
namespace Diag.Lib
{
    public interface ICancelable
    {
        void CheckCancellation();
    }
}
