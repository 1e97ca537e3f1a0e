/*
 * Builds a list of the vendor's install-folder prefixes for the current platform and tests whether
 * a path starts with any of them. Init picks the Windows or Linux table and keeps only entries
 * whose platform flag HasOsFlag accepts for the given platform id. It expands each kept template
 * through FromSdMap and stores the non-empty results. On non-Unix platforms both the stored
 * prefixes and the queried path are lowercased, so the match ignores case, while Unix keeps exact
 * case. The Linux table is empty, so on Unix IsAlvovioDir returns false for every path.
 */
using System.Collections.Generic;
using Diag.Database;
using Diag.Script;

namespace Diag.Collect {
    /// <summary>
    /// Matches paths against the vendor's install folders. Init must run before IsAlvovioDir, or
    /// the list is null.
    /// </summary>
    public static class AlvovioDirs {
        private static bool _isUnix;
        private static List<string> _alvovioDirs;

        /// <summary>
        /// This is a plain prefix test. Every Windows template ends with a backslash, so
        /// "c:\program files\alvovio\" matches "C:\Program Files\Alvovio\bin\x.dll" but not a
        /// sibling folder such as "c:\program files\alvoviox".
        /// </summary>
        public static bool IsAlvovioDir(string dir) {
            var name = (_isUnix) ? dir : dir.ToLower();
            foreach (var pelvetroDir in _alvovioDirs) {
                if (name.StartsWith(pelvetroDir)) {
                    return true;
                }
            }
            return false;
        }

        // Initializes AlvovioDirs
        public static void Init(SdOs.PlatformId platformId) {
            _isUnix = SdOs.IsOsSystemUnix(platformId);

            // The list is replaced rather than appended to, so calling Init again drops the
            // prefixes from an earlier platform.
            _alvovioDirs = new List<string>();
            var expander = new FromSdMap();
            foreach (var osDir in (_isUnix) ? _linuxDirs : _windowsDirs) {
                if (SdOs.HasOsFlag(platformId, osDir.PlatformId)) {
                    // One template may expand to several paths. Empty expansions are dropped
                    // because an empty prefix would match every path.
                    foreach (var path in expander.From(osDir.Dir)) {
                        if (!string.IsNullOrEmpty(path)) {
                            var name = (_isUnix) ? path : path.ToLower();
                            _alvovioDirs.Add(name);
                        }
                    }
                }
            }
        }

        private class OsDir {
            public SdOs.PlatformId PlatformId { get; set; }

            public string Dir { get; set; }

            public OsDir() {
            }

            public OsDir(SdOs.PlatformId platformId, string dir) {
                this.PlatformId = platformId;
                this.Dir = dir;
            }
        }

        private static List<OsDir> _windowsDirs = new List<OsDir> {
            // OSM_COMMON_PROGRAMFILES
            new OsDir(SdOs.PlatformId.Win, "%MsftOs.Dir.CommonProgramFiles%\\Alvovio Shared\\"),

            // OSM_COMMON_PROGRAMFILES_X86
            new OsDir(SdOs.PlatformId.Win64, "%MsftOs.Dir.CommonProgramFilesX86%\\Alvovio Shared\\"),

            // OSM_PROGRAMFILES
            new OsDir(SdOs.PlatformId.Win, "%MsftOs.Dir.ProgramFiles%\\Alvovio\\"),

            // OSM_PROGRAMFILES_X86
            new OsDir(SdOs.PlatformId.Win64, "%MsftOs.Dir.ProgramFilesX86%\\Alvovio\\"),

            // OSM_COMMON_APPDATA
            new OsDir(SdOs.PlatformId.Win, "%MsftOs.Dir.CommonApplicationData%\\Alvovio\\"),

            // OSM_LOCAL_APPDATA
            new OsDir(SdOs.PlatformId.Win, "%MsftOs.Dir.LocalApplicationData%\\Alvovio\\"),
            new OsDir(SdOs.PlatformId.Win64, "%MsftOs.Dir.LocalApplicationData%\\LocalLow\\Alvovio\\"),
        };

        private static List<OsDir> _linuxDirs = new List<OsDir> {
        };
    }
}
