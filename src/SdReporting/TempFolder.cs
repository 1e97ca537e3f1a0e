/*
 * Manages the private temporary directory and its subfolders for the archive, trace sessions and
 * reboot state. Create refuses an empty path and makes any folder that is missing. Dispose, which
 * the finalizer also runs, deletes the folder unless a reboot is in progress. It then clears Dir,
 * so a later call returns early.
 */
using System;
using System.IO;
using Diag.Lib;
using static Diag.SdOs;

namespace Diag;

public sealed class TempFolder : SdFileTempFolder
{
    public TempFolder(string dir) : base(dir)
    {
    }

    ~TempFolder()
    {
        Dispose();
    }

    public override void Create()
    {
        if (string.IsNullOrEmpty(Dir))
        {
            throw new Exception("Cannot create private temp folder.");
        }

        if (!Directory.Exists(Dir))
        {
            Directory.CreateDirectory(Dir);
        }

        if (!Directory.Exists(ArchiveDir))
        {
            Directory.CreateDirectory(ArchiveDir);
        }

        if (!Directory.Exists(TraceSessionsDir))
        {
            Directory.CreateDirectory(TraceSessionsDir);
        }

        if (!Directory.Exists(RebootStateDir))
        {
            Directory.CreateDirectory(RebootStateDir);
        }
    }

    public override void Dispose()
    {
        LogFile.Current.Write($"TempFolder.Dispose IsRebooting: {IsRebooting}, Dir: {Dir}");
        if (Dir is null)
        {
            return;
        }

        if (!IsRebooting)
        {
            Delete();
        }

        Detach();
    }

    private void Detach()
    {
        LogFile.Current.Write("TempFolder.Detach");
        Dir = null!;
    }
}
