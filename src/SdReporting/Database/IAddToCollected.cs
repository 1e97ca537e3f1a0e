/*
 * Lets a writer add a count to a written-items total.
 */
namespace Diag.Database
{
    public interface IAddToCollected
    {
        void AddToWritten(int count);
    }
}
