/*
 * Reads definfo.dat and usage.dat from one definitions root and derives the set of definition
 * folders. Parse reads definfo.dat, then usage.dat, and then fills Folders, first from definfo
 * entries and then with folders named only in usage.dat. The ParseOnly methods run a single reader
 * at most once, guarded by flags set at the start of each reader. Read failures are logged and
 * make the reader return false, but only a definfo.dat failure sets IsError.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Diag.Database;
using static Diag.Database.Models.DalreLin.SdCmdLog;
using Diag.Lib;

namespace Diag.Collect.Products.Shared.Syvenor.Defs
{
    public class DefinfoUsage
    {
        private string _dir;
        private ISdCmdLogInfo _sdCmdLogInfo;

        public bool IsError { get; private set; }

        public bool IsDefInfoDatPresent { get; private set; }
        public bool IsDefInfoParsed { get; private set; }
        public string DefInfoDatFile { get; private set; }

        public bool IsUsageDatPresent { get; private set; }
        public bool IsUsageDatParsed { get; private set; }
        public string UsageDatFile { get; private set; }
        public int MaxDefsAllowed { get; set; }
        public List<DefInfo> DefInfos { get; } = new List<DefInfo>();
        public List<DefProduct> Usages { get; } = new List<DefProduct>();

        /// <summary>
        /// Folders from definfo.dat record whether usage.dat also names them. Folders found only in
        /// usage.dat are added with false.
        /// </summary>
        public Dictionary<string, bool> Folders = new Dictionary<string, bool>(); //Key is dirName,  Value is WasSeenInUsageDat

        public DefinfoUsage(string dir, ISdCmdLogInfo sdCmdLogInfo, int defaultMaxDefsAllowed, List<MaxDefsAllowed> maxDefsAllowed)
        {
            _dir = dir;
            _sdCmdLogInfo = sdCmdLogInfo;
            MaxDefsAllowed = GetMaxDefsAllowed(dir, defaultMaxDefsAllowed, maxDefsAllowed);
        }

        /// <summary>
        /// Matches the root's last path segment against the override list ignoring case. For
        /// example, "/defs/Engine" matches an entry named "ENGINE" and uses its MaxDefs, and no
        /// match gives the default. An empty last segment, as for a path ending in a separator,
        /// gives 1.
        /// </summary>
        private int GetMaxDefsAllowed(string dir, int defaultMaxDefsAllowed, List<MaxDefsAllowed> maxDefsAllowed)
        {
            string pathNameLower = Path.GetFileName(dir)?.ToLower();

            if (pathNameLower.IsNullOrEmpty()) { return 1; }

            return maxDefsAllowed.Find(p => p.DefDirName.ToLower() == pathNameLower)?.MaxDefs ?? defaultMaxDefsAllowed;
        }

        /// <summary>
        /// AddDefInfosToFolders consults Usages, so ParseUsage has to run before it.
        /// </summary>
        public DefinfoUsage Parse()
        {
            ParseDefInfo();
            ParseUsage();
            AddDefInfosToFolders();
            AddUsagesToFolders();
            return this;
        }

        public void ParseOnlyDefInfo()
        {
            if (IsDefInfoParsed) { return; }

            ParseDefInfo();
        }

        public DefinfoUsage ParseOnlyUsage()
        {
            if (!IsUsageDatParsed)
            {
                ParseUsage();
            }
            return this;
        }

        /// <summary>
        /// Matching is exact and case-sensitive. A folder absent from definfo.dat gives "Unknown".
        /// </summary>
        public string GetDefType(string dirName)
        {
            DefInfo defInfo = DefInfos.Find(p => p.DirName == dirName);
            if (defInfo != null) { return defInfo.Type; }

            return "Unknown";
        }

        /// <summary>
        /// Falls back to a folder named only in usage.dat, returning a new DefInfo typed "Unknown"
        /// with MaxDefsAllowed 1, or null when neither file names it.
        /// </summary>
        public DefInfo FindDirName(string dirName)
        {
            DefInfo defInfo = DefInfos.Find(p => p.DirName == dirName);
            if (defInfo != null) { return defInfo; }

            DefProduct defProduct = Usages.Find(p => p.ProductDirName == dirName);
            if (defProduct == null) { return null; }

            return new DefInfo(defProduct.ProductDir, "Unknown");
        }

        private bool ParseDefInfo()
        {
            try
            {
                // The parsed flag is set before any I/O, so a failed read is still never retried
                // by ParseOnlyDefInfo.
                IsDefInfoParsed = true;
                DefInfoDatFile = Path.Combine(_dir, "definfo.dat");
                IsDefInfoDatPresent = File.Exists(DefInfoDatFile);

                if (!IsDefInfoDatPresent)
                {
                    return false;
                }

                // Each "Type=folder" line, such as "CurDefs=build1", adds a DefInfo for
                // _dir/build1 with type "CurDefs". Lines without '=' are skipped, and text after a
                // second '=' is dropped.
                string[] lines = File.ReadAllText(DefInfoDatFile).SplitOnNewLine(StringSplitOptions.RemoveEmptyEntries);

                foreach (string line in lines)
                {
                    if (!line.Contains("="))
                    {
                        continue;
                    }

                    string[] split = line.Split('=');
                    string file = Path.Combine(_dir, split[1]);
                    DefInfos.Add(new DefInfo(file, split[0]));
                }

                return true;
            }
            catch (Exception ex)
            {
                IsError = true;
                ex.LogDatabase(_sdCmdLogInfo, new ObjectName(), Enums.LogType.Error);
                return false;
            }
        }

        /// <summary>
        /// A "[folder]" line sets the folder for the lines that follow, and each "Product=value"
        /// line adds a usage for it, using only the trimmed key. Lines before any header get an
        /// empty folder name.
        /// </summary>
        private bool ParseUsage()
        {
            try
            {
                IsUsageDatParsed = true;
                UsageDatFile = Path.Combine(_dir, "usage.dat");
                string defName = Path.GetFileName(_dir);
                IsUsageDatPresent = File.Exists(UsageDatFile);

                if (!IsUsageDatPresent)
                {
                    return false;
                }

                string[] lines = File.ReadAllText(UsageDatFile).SplitOnNewLine(StringSplitOptions.RemoveEmptyEntries);
                string productDirName = string.Empty;
                foreach (string line in lines)
                {
                    if (line.StartsWith("["))
                    {
                        // Every bracket in the line is removed, then the result is trimmed, so "[
                        // build1 ]" gives "build1".
                        productDirName = line.Replace("[", string.Empty).Replace("]", string.Empty).Trim();
                        continue;
                    }

                    if (!line.Contains("="))
                    {
                        continue;
                    }

                    string[] split = line.Split('=');
                    Usages.Add(new DefProduct
                    {
                        DefName = defName,
                        Source = "usage.dat",
                        SourceLocation = UsageDatFile,
                        ProductName = split[0].Trim(),
                        ProductDir = Path.Combine(_dir, productDirName),
                        ProductDirName = productDirName,
                    });
                }

                return true;
            }
            catch (Exception ex)
            {
                ex.LogDatabase(_sdCmdLogInfo, new ObjectName(), Enums.LogType.Error);
                return false;
            }
        }

        private void AddDefInfosToFolders()
        {
            foreach (DefInfo defInfo in DefInfos)
            {
                // If definfo.dat names the same folder twice, the first entry decides the value.
                if (Folders.ContainsKey(defInfo.DirName)) { continue; }

                bool wasSeenInUsageDat = Usages.TrueForAny(p => p.ProductDirName == defInfo.DirName);
                Folders.Add(defInfo.DirName, wasSeenInUsageDat);
            }
        }

        private void AddUsagesToFolders()
        {
            foreach (DefProduct usage in Usages)
            {
                // Usages with no folder name are not added as folders.
                if (usage.ProductDirName.IsNullOrEmpty()) { continue; }     //Wql 3.6 & 3.7,  Wqlp 4.5.  These Defs have usage.dat files with no Products in them
                if (Folders.ContainsKey(usage.ProductDirName)) { continue; }

                Folders.Add(usage.ProductDirName, false);
            }
        }
    }
}
