/*
 * Turns file paths into queued database records: a file record, a version-info record when the
 * file exists, and, through CollectWithDir, records for its directory chain via a Dir. The file id
 * is a SHA-256 based OS id of the path, and each id is handled at most once per instance, so a
 * repeated call returns at once. Records are only enqueued on the IDbQueue, never written
 * directly. Extension and version strings pass through a shared string table, so equal values
 * reuse one instance.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using Diag.Database;
using Diag.Database.Models.FileSystem;
using Diag.Lib;
using static Diag.SdOs;

namespace Diag.Collect.Os.FileSystem;

public sealed class File
{
    private readonly Dir _dir;
    private readonly IDbQueue _dbQueue;
    private readonly ConcurrentDictionary<string, bool> _filesCollected = new();
    private readonly ConcurrentDictionary<string, string> _strs = new();

    public File(IDbQueue dbQueue)
    {
        _dbQueue = dbQueue;
        _dir = new Dir();
    }

    /// <summary>
    /// Passing one Dir to several File instances lets them share a single set of already collected
    /// directories.
    /// </summary>
    public File(IDbQueue dbQueue, Dir dir)
    {
        _dbQueue = dbQueue;
        _dir = dir;
    }

    public void Collect(string file, string dir, string dirId, bool isFileInArchive, PlatformId platformId)
    {
        var fileId = file.Sha256OsId(platformId);
        if (!_filesCollected.TryAdd(fileId, true))
        {
            return;
        }

        var fsFile = Create(dir, dirId, fileId, file, isFileInArchive);
        if (fsFile.IsPresent)
        {
            // Version info is read only for existing files, and the result is null if reading it
            // threw.
            _dbQueue.Enqueue(CreateFileInfo(fileId, file));
        }

        _dbQueue.Enqueue(fsFile);
    }

    public void CollectWithDir(string file, bool isFileInArchive, PlatformId platformId)
    {
        var dir = Path.GetDirectoryName(file);
        var dirId = dir.Sha256OsId(platformId);
        Collect(file, dir, dirId, isFileInArchive, platformId);
        // The file is collected before its directory chain, and the Dir skips any directory it has
        // already recorded.
        foreach (var obj in _dir.Collect(dirId, dir, platformId))
        {
            _dbQueue.Enqueue(obj);
        }
    }

    private FsFileCache Create(string dir, string dirId, string fileId, string file, bool isArchived)
    {
        var info = new FileInfo(file);
        var fileCache = new FsFileCache
        {
            Id = fileId,
            ParentId = dirId,
            Path = dir,
            Name = Path.GetFileName(file),
            Extension = GetStr(Path.GetExtension(file)),
            IsPresent = info.Exists
        };

        if (!info.Exists)
        {
            return fileCache;
        }

        fileCache.Created = info.CreationTimeUtc;
        fileCache.Modified = info.LastWriteTimeUtc;
        fileCache.Size = info.Length;
        // Times, size, archive flag and attributes are set only when the file exists; a missing
        // file keeps only its ids and names.
        fileCache.IsArchived = isArchived;
        fileCache.Attributes = new FsAttributesCache(info.Attributes);
        return fileCache;
    }

    private FsFileVersionCache? CreateFileInfo(string id, string file)
    {
        try
        {
            var info = FileVersionInfo.GetVersionInfo(file);
            return new FsFileVersionCache
            {
                FsFileId = id,
                Comments = GetStr(info.Comments),
                CompanyName = GetStr(info.CompanyName),
                Copyright = GetStr(info.LegalCopyright),
                Description = GetStr(info.FileDescription),
                ProductName = GetStr(info.ProductName),
                ProductVersion = GetStr(info.ProductVersion),
                Version = GetStr(info.FileVersion)
            };
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Interning table: the first instance of a value is stored, and later equal strings return
    /// that stored instance; null passes through unchanged.
    /// </summary>
    private string? GetStr(string? str)
    {
        if (str == null)
        {
            return null;
        }

        if (_strs.TryGetValue(str, out var strFound))
        {
            return strFound;
        }

        // If another thread adds the same value first, TryAdd fails and this call returns its own
        // equal string, which only costs the sharing.
        _strs.TryAdd(str, str);
        return str;
    }
}
