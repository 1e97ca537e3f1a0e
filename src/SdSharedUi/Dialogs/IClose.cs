/*
 * Closes the implementer, passing a nullable bool that may be true, false or null.
 */
namespace Diag.Ui.Dialogs
{
    public interface IClose
    {
        void Close(bool? result);
    }
}
