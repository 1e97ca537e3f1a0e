/*
 * Produces directory records for a path and each of its ancestors up to the root, each directory
 * at most once per Dir instance. Collect walks upward lazily: for an unseen path it yields a
 * record, then recurses on the parent path. The walk stops when the path becomes empty or when a
 * directory id is already recorded. The concurrent id set persists across calls, so later calls
 * stop at the first ancestor already known.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using Diag.Database;
using Diag.Database.Models.FileSystem;
using Diag.Lib;
using static Diag.SdOs;

namespace Diag.Collect.Os.FileSystem;

public sealed class Dir
{
    private readonly ConcurrentDictionary<string, bool> _dirsCollected = new();

    public IEnumerable<IRealmObjectCache> Collect(string path, PlatformId platformId)
    {
        if (path.IsNullOrEmpty())
        {
            yield break;
        }

        foreach (var dir in Collect(path.Sha256OsId(platformId), path, platformId))
        {
            yield return dir;
        }
    }

    public IEnumerable<IRealmObjectCache> Collect(string pathId, string path, PlatformId platformId)
    {
        // The loop body completes at most once: on the second pass the same pathId is already in
        // the set and the break fires. The recursion below, not the loop, walks the ancestors.
        while (!path.IsNullOrEmpty())
        {
            if (!_dirsCollected.TryAdd(pathId, true))
            {
                break;
            }

            yield return Create(path, platformId);
            // For C:\a\b this yields records for C:\a\b, then C:\a, then C:\ in that order.
            foreach (var dir in Collect(Path.GetDirectoryName(path), platformId))
            {
                yield return dir;
            }
        }
    }

    private FsDirCache Create(string path, PlatformId platformId)
    {
        var parent = Path.GetDirectoryName(path);
        return Create(path, parent.Sha256OsId(platformId), platformId);
    }

    private FsDirCache Create(string path, string parentId, PlatformId platformId)
    {
        var name = Path.GetFileName(path);
        var dir = new DirectoryInfo(path);
        // A root has no file name, so its Name falls back to the full path and IsRoot is set;
        // times and attributes are filled only if the directory exists.
        var dirCache = new FsDirCache
        {
            Id = path.Sha256OsId(platformId),
            Name = name.IsNullOrEmpty() ? path : name,
            Path = path,
            ParentId = parentId,
            IsPresent = dir.Exists,
            IsRoot = name.IsNullOrEmpty()
        };

        if (!dir.Exists)
        {
            return dirCache;
        }

        dirCache.Created = dir.CreationTimeUtc;
        dirCache.Modified = dir.LastWriteTimeUtc;
        dirCache.Attributes = new FsAttributesCache(dir.Attributes);
        return dirCache;
    }
}
