/*
 * Parse loads the first .grd file in a folder into Grds, one entry per "[File-name]" section, with
 * the SHA1 and SHA256 values that follow it. Keys are lowercased on Windows, so callers must pass
 * names lowercased the same way to IsInGrid and GetGrd.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Diag.Collect.Products.Shared.Syvenor.Defs
{
    internal class GrdFile
    {
        public string File { get; set; }
        public bool FileExists { get; set; }
        public Dictionary<string,Grd> Grds { get; } = new Dictionary<string,Grd>();

        internal void Parse(string dir, bool isWindows)
        {
            File = FindGrdFile(dir);
            // When no .grd file is found, File is null and File.Exists returns false, so Grds
            // stays empty.
            FileExists = System.IO.File.Exists(File);
            if (FileExists == false) { return; }

            Grd curGrd = null;
            string[] lines = System.IO.File.ReadAllText(File).SplitOnNewLine(System.StringSplitOptions.RemoveEmptyEntries);
            foreach (string line in lines)
            {
                // "[File-engine.dll]" gives "engine.dll". Sections for .grd or .sig files set
                // curGrd to null, so their hash lines are ignored. A repeated section name makes
                // Grds.Add throw.
                if (line.StartsWith("[File"))
                {
                    string filename = line.Replace("[File-", "").Replace("]", "").Trim();
                    if (filename.EndsWith(".grd", StringComparison.OrdinalIgnoreCase) || filename.EndsWith(".sig", StringComparison.OrdinalIgnoreCase))
                    {
                        curGrd = null;
                        continue;
                    }

                    string name = isWindows ? filename.ToLowerInvariant() : filename;

                    curGrd = new Grd(name);
                    Grds.Add(name, curGrd);
                    continue;
                }

                if (curGrd == null)
                {
                    continue;
                }

                if (!line.Contains("="))
                {
                    continue;
                }

                // "SHA256=abc" stores "abc". Keys must be exactly "SHA1" or "SHA256", and text
                // after a second '=' is dropped.
                string[] split = line.Split('=');
                if (split[0] == "SHA1")
                {
                    curGrd.Sha1 = split[1];
                    continue;
                }

                if (split[0] == "SHA256")
                {
                    curGrd.Sha256 = split[1];
                }
            }
        }

        public bool IsInGrid(string filename)
        {
            return Grds.ContainsKey(filename);
        }

        public Grd GetGrd(string filename)
        {
            if (!Grds.TryGetValue(filename, out Grd grd))
            {
                return null;
            }

            return grd;
        }

        private string FindGrdFile(string dir)
        {
            // Directory.GetFiles does not guarantee an order, so with several .grd files which one
            // is used is not fixed.
            List<string> grdFiles = Directory.GetFiles(dir, "*.grd").ToList();
            if (grdFiles.Count == 0) { return null; }

            return grdFiles[0];
        }
    }
}
