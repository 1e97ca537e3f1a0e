/*
 * Holds search settings for collection scripts and decides, per file, whether a SearchFile
 * collects it. IsFileCollected applies three filters in turn: excluded extensions, excluded name
 * fragments, and an optional required leading byte sequence given as hex. The first filter that
 * rejects the file ends the check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Diag.Collect.Lib;
using Diag.Collect.Os.FileSystem;
using Diag.Database.Models;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;
using static Diag.SdOs;

namespace Diag.Collect.Scripts
{
    // Collect.Script.SearchDir
    public sealed class SearchDir
    {
        public string Dir { get; set; }
        public string SearchPattern { get; set; }
        public SearchOption SearchOption { get; set; }
    }
    
    // Collect.Script.SearchFile
    public sealed class SearchFile
    {
        public string File { get; set; }
        public List<string> Groups { get; set; } = new List<string>();
        public List<GroupBy> GroupBys { get; set; } = new List<GroupBy>();
        public List<ViewArchiveFiles> Views { get; set; } = new List<ViewArchiveFiles>();
        public List<Expand> Expands { get; set; } = new List<Expand>();
        public List<string> ExceptExtensions { get; set; } = new List<string>();
        public List<string> ExceptFileNameContains { get; set; } = new List<string>();
        public string IfInitialHex { get; set; }
        public SdArchiveFormat SdArchiveFormat { get; set; }
        public bool IsMaskSensitiveContent { get; set; }
        public SearchOption SearchOption { get; set; }

        public bool IsFileCollected(PlatformId platformId, string file)
        {
            if (ExceptExtensions.Count > 0)
            {
                // On Windows the extension is lower-cased first, so list entries must be
                // lower-case and include the dot, such as .tmp.
                string extension = platformId.IsWindows()
                    ? Path.GetExtension(file).ToLowerInvariant()
                    : Path.GetExtension(file);
                if (ExceptExtensions.Contains(extension))
                {
                    return false;
                }
            }

            if (ExceptFileNameContains.Count > 0)
            {
                string fileWOExtension = Path.GetFileNameWithoutExtension(file);
                bool isWindows = platformId.IsWindows();
                foreach (string exceptFileName in ExceptFileNameContains)
                {
                    // Windows compares case-insensitively against the file name without its
                    // extension; other platforms compare case-sensitively against the whole path,
                    // directories included.
                    if (isWindows)
                    {
                        if (!fileWOExtension.Contains(exceptFileName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (!file.Contains(exceptFileName)) continue;
                    }
                    
                    return false;
                }
            }

            // With no hex prefix configured, passing both exclusion filters is enough.
            if (IfInitialHex.IsNullOrEmpty()) return true;

            byte[] bytes = SdConvert.HexToBytes(IfInitialHex);

            try
            {
                // An unreadable file is rejected. A read whose length differs from the prefix
                // length falls through to false, and so does any exception during the read or
                // comparison.
                if (!BinaryFile.TryRead(file, bytes.Length, out byte[] fileBytes)) return false;

                if (bytes.Length == fileBytes.Length)
                {
                    return SdByte.DataEquals(fileBytes, bytes);
                }
            }
            catch
            {
                // ignored
            }

            return false;
        }
    }
}
