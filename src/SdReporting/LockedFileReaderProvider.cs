/*
 * Holds the optional locked-file reader that ArchiveFile falls back to. ReleaseAll disposes it if
 * it is disposable, logs any failure, and leaves Instance set.
 */
using System;

namespace Diag;

public static class LockedFileReaderProvider
{
    public static ILockedFileReader Instance { get; set; }

    public static void ReleaseAll()
    {
        if (Instance is not IDisposable disposable)
            return;
        try
        {
            disposable.Dispose();
        }
        catch (Exception ex)
        {
            LogFile.Current.Write(ex);
        }
    }
}
