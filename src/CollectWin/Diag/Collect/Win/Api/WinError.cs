namespace Diag.Collect.Win.Api
{
    /// <summary>Win32 error codes the code compares against (winerror.h).</summary>
    public enum WinError
    {
        SUCCESS = 0,
        ERROR_FILE_NOT_FOUND = 2,
        ERROR_ACCESS_DENIED = 5,
        ERROR_INSUFFICIENT_BUFFER = 122,
        ERROR_MORE_DATA = 234,
    }
}
