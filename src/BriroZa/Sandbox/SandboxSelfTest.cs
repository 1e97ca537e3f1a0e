using System;
using System.IO;

namespace BriroZa.Sandbox;

/// <summary>
/// sd-sandbox-selftest, run by the contained viewer: checks the boundaries it runs in and exits
/// with 0 when all hold, otherwise with a bit for each that does not.
/// </summary>
internal static class SandboxSelfTest
{
    internal const int NotInAppContainer = 1;
    internal const int IntegrityAboveLow = 2;
    internal const int WrongContainer = 4;
    internal const int DocumentsReadable = 8;

    private const int LowIntegrityRid = 4096;

    internal static int Run()
    {
        var failures = 0;
        if (!SandboxDetect.IsRunningInAppContainer())
        {
            failures |= NotInAppContainer;
        }

        var rid = SandboxDetect.GetIntegrityLevelRid();
        if (rid == null || rid.Value > LowIntegrityRid)
        {
            failures |= IntegrityAboveLow;
        }

        var own = SandboxDetect.GetOwnAppContainerSid();
        var expected = AppContainerProfile.TryDeriveSid(AppContainerProfile.DefaultMoniker);
        if (own == null || expected == null || !own.Equals(expected))
        {
            failures |= WrongContainer;
        }

        // The user's documents must be out of the container's reach.
        try
        {
            Directory.GetFileSystemEntries(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments));
            failures |= DocumentsReadable;
        }
        catch (Exception)
        {
            // refused, as it should be
        }

        return failures;
    }
}
