/*
 * Decides whether a file is left out of collection, using rules loaded through Init. Each rule
 * feeds either a dictionary, keyed by file name, of directory suffixes, or a list of general
 * checks. IsExcluded tries the name lookup first and falls back to the checks. On Windows, names
 * and paths are lowercased before comparison, so matching ignores case there; other platforms
 * compare them exactly.
 */
using System.IO;
using System.Collections.Generic;
using Diag.Collect.Scripts;

namespace Diag.Collect.Os.FileSystem;

public sealed class ExcludedFiles
{
    private readonly Dictionary<string, List<string>> _excludeFiles = new();
    private readonly List<ExcludeFile> _excludeFileChecks = new();

    public void Init(bool isWin, List<ExcludeFile> excludeFiles)
    {
        foreach (var excludeFile in excludeFiles)
        {
            excludeFile.AddToDictionary(isWin, _excludeFiles);
            excludeFile.AddToChecks(isWin, _excludeFileChecks);
        }
    }

    public bool IsExcluded(bool isWin, string file)
    {
        var fileInArchive = isWin
            ? Path.GetFileName(file).ToLowerInvariant()
            : Path.GetFileName(file);

        if (!_excludeFiles.TryGetValue(fileInArchive, out var dirs))
        {
            return IsExcludedChecks(isWin, file);
        }

        var dir = isWin
            ? Path.GetDirectoryName(file)?.ToLowerInvariant()
            : Path.GetDirectoryName(file);

        // A name match where the file has no directory part counts as excluded, whatever
        // directories are listed for that name.
        if (dir == null)
        {
            return true;
        }

        foreach (var excludedDir in dirs)
        {
            // Listed directories match as suffixes of the file's directory; for example, an entry
            // app\logs matches c:\x\app\logs.
            if (dir.EndsWith(excludedDir))
            {
                return true;
            }
        }

        return IsExcludedChecks(isWin, file);
    }

    private bool IsExcludedChecks(bool isWin, string file)
    {
        var path = isWin ? file.ToLowerInvariant() : file;
        foreach (var excludeFile in _excludeFileChecks)
        {
            if (excludeFile.IsExcluded(isWin, path))
            {
                return true;
            }
        }

        return false;
    }
}
