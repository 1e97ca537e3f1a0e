/*
 * Describes paths to leave out of collection, in two forms. A plain ExcludeFile registers its file
 * name in a lookup from name to directories. ExcludeFileWildcard instead registers itself as a
 * check and matches paths with a regular expression built from its wildcard. Each type leaves the
 * other mechanism as a no-op.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Portable.Xaml.Markup;

namespace Diag.Collect.Scripts
{
    // Collect.Script.ExcludeFile
    [ContentProperty(nameof(File))]
    public class ExcludeFile
    {
        public string File { get; set; }

        public virtual void AddToDictionary(bool isWin, Dictionary<string, List<string>> fileDictionary)
        {
            string file = isWin ? Path.GetFileName(File).ToLowerInvariant() : Path.GetFileName(File);
            string dir = isWin ? Path.GetDirectoryName(File)?.ToLowerInvariant() : Path.GetDirectoryName(File);
            // On Windows both the key and the directory are lower-cased so lookups ignore case;
            // directories for the same name accumulate in one list, duplicates kept.
            if (fileDictionary.TryGetValue(file, out List<string> listDir))
            {
                listDir.Add(dir);
            }
            else
            {
                fileDictionary.Add(file, new List<string> { dir });
            }
        }
        public virtual void AddToChecks(bool isWin, List<ExcludeFile> excludeFileChecks) { }
        public virtual bool IsExcluded(bool isWin, string file) => false;
    }

    // Collect.Script.ExcludeFile.Wildcard
    //    - Convert wildcard-path to regular expression and evaluate all files with regular expression-match.
    public sealed class ExcludeFileWildcard : ExcludeFile
    {
        private string _regExStr;

        public override void AddToDictionary(bool isWin,
            Dictionary<string, List<string>> fileDictionary) // fileDictionary not applicable
        {
        }

        /// <summary>
        /// Must run before IsExcluded, which relies on the expression built here.
        /// </summary>
        public override void AddToChecks(bool isWin, List<ExcludeFile> excludeFileChecks)
        {
            excludeFileChecks.Add(this);

            string path = isWin ? File.ToLowerInvariant() : File;
            _regExStr = WildCardToRegular(path);
        }

        public override bool IsExcluded(bool isWin, string file)
        {
            // The match is case-sensitive. On Windows the pattern was lower-cased, so the file
            // passed in must be lower-case too.
            return Regex.IsMatch(file, _regExStr);
        }

        /// <summary>
        /// Escapes the text, then turns an escaped ? into any single character and an escaped *
        /// into any run, anchored at both ends. Example: a?.txt becomes ^a.\.txt$, which matches
        /// ab.txt but not abc.txt.
        /// </summary>
        private string WildCardToRegular(string value) => $"^{Regex.Escape(value).Replace("\\?", ".").Replace("\\*", ".*")}$";
    }
}
