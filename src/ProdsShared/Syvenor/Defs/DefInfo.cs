/*
 * Holds one definfo.dat entry: a type label and the folder path it names. DirName is the last path
 * segment, and MaxDefsAllowed starts at 1.
 */
using System.IO;

namespace Diag.Collect.Products.Shared.Syvenor.Defs
{
    public class DefInfo
    {
        public string Dir { get; set; }
        public string DirName { get; set; }
        public string Type { get; set; }
        public int MaxDefsAllowed { get; set; }

        public DefInfo(string dir, string type)
        {
            Dir = dir;
            DirName = Path.GetFileName(dir);
            Type = type;
            MaxDefsAllowed = 1;
        }
    }
}
