/*
 * Maps a Windows version to a platform type, OS type and short name through two static tables, one
 * keyed by small numeric version ids and the other by build number. Each key holds at most one
 * server and one workstation entry, and a lookup picks the entry whose PlatformType matches the
 * caller's. Find60 then checks Win10 results against the WMI operating system caption, or against
 * the build number if WMI fails, and relabels them Windows 11. The entries are shared static
 * objects, so that relabelling changes the stored entry for later lookups too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Management = System.Management;

using Db = Diag.Database.Models.Win;

namespace Diag.Collect.Win.Api
{
    public class SdSystemIdentify
    {
        // https://en.wikipedia.org/wiki/List_of_Microsoft_Windows_versions#Server_versions
        private static readonly Dictionary<int, List<SdSystemIdentify>> _Dictionary60 =
            new Dictionary<int, List<SdSystemIdentify>>()
            {
                { 60,  new List<SdSystemIdentify>() { new SdSystemIdentify(Db.OsPlatformType.Server, Db.OsType.Win2008, "2008"), new SdSystemIdentify(Db.OsPlatformType.Workstation, Db.OsType.WinVista, "Vista")  } },
                { 61,  new List<SdSystemIdentify>() { new SdSystemIdentify(Db.OsPlatformType.Server, Db.OsType.Win2008R2, "2008 R2"), new SdSystemIdentify(Db.OsPlatformType.Workstation, Db.OsType.Win7, "7")  } },
                { 62,  new List<SdSystemIdentify>() { new SdSystemIdentify(Db.OsPlatformType.Server, Db.OsType.Win2012, "Server 2012"), new SdSystemIdentify(Db.OsPlatformType.Workstation, Db.OsType.Win8Client, "8")  } },
                { 63,  new List<SdSystemIdentify>() { new SdSystemIdentify(Db.OsPlatformType.Server, Db.OsType.Win2012R2, "2012 R2"), new SdSystemIdentify(Db.OsPlatformType.Workstation, Db.OsType.Win81, "8.1")  } },
                { 100, new List<SdSystemIdentify>() { new SdSystemIdentify(Db.OsPlatformType.Server, Db.OsType.Win2016, "Server 2016"), new SdSystemIdentify(Db.OsPlatformType.Workstation, Db.OsType.Win10, "10")  } }
            };

        /// <summary>
        /// Keyed by build number; builds 20348 and 22000 list only one platform, so asking for the
        /// other platform there returns null from List.Find.
        /// </summary>
        private static readonly Dictionary<int, List<SdSystemIdentify>> _Dictionary100 =
            new Dictionary<int, List<SdSystemIdentify>>()
            {
                // 2016, 2019, 10
                { 14393,  new List<SdSystemIdentify>() { new SdSystemIdentify(Db.OsPlatformType.Server, Db.OsType.Win2016, "Server 2016"), new SdSystemIdentify(Db.OsPlatformType.Workstation, Db.OsType.Win10, "10")  } },
                { 17754,  new List<SdSystemIdentify>() { new SdSystemIdentify(Db.OsPlatformType.Server, Db.OsType.Win2019, "Server 2019"), new SdSystemIdentify(Db.OsPlatformType.Workstation, Db.OsType.Win10, "10")  } },
                { 17763,  new List<SdSystemIdentify>() { new SdSystemIdentify(Db.OsPlatformType.Server, Db.OsType.Win2019, "Server 2019"), new SdSystemIdentify(Db.OsPlatformType.Workstation, Db.OsType.Win10, "10") } },
                { 19041,  new List<SdSystemIdentify>() { new SdSystemIdentify(Db.OsPlatformType.Server, Db.OsType.Win2019, "Server 2019"), new SdSystemIdentify(Db.OsPlatformType.Workstation, Db.OsType.Win10, "10") } },
                { 19042,  new List<SdSystemIdentify>() { new SdSystemIdentify(Db.OsPlatformType.Server, Db.OsType.Win2019, "Server 2019"), new SdSystemIdentify(Db.OsPlatformType.Workstation, Db.OsType.Win10, "10") } },
                { 20348,  new List<SdSystemIdentify>() { new SdSystemIdentify(Db.OsPlatformType.Server, Db.OsType.Win2022, "Server 2022") } },
                { 22000,  new List<SdSystemIdentify>() { new SdSystemIdentify(Db.OsPlatformType.Workstation, Db.OsType.Win11, "11") } },
                { 26100,  new List<SdSystemIdentify>() { new SdSystemIdentify(Db.OsPlatformType.Server, Db.OsType.Win2025, "Server 2025"), new SdSystemIdentify(Db.OsPlatformType.Workstation, Db.OsType.Win11, "11") } }
            };
        public Db.OsPlatformType PlatformType { get; set; }
        public Db.OsType OsType { get; set; }
        public string Name { get; set; }

        public SdSystemIdentify(Db.OsPlatformType platformType, Db.OsType osType, string name)
        {
            this.PlatformType = platformType;
            this.OsType = osType;
            this.Name = name;
        }

        public static SdSystemIdentify Find60(string idStr, Db.OsPlatformType platformType, int build)
        {
            // System.Convert.ToInt32 throws on text that is not a number and returns 0 for null; 0 has no
            // key, so the lookup gives null.
            int id = System.Convert.ToInt32(idStr);
            // A key without an entry for the given platform also yields null from Find; key 62
            // with Workstation gives the entry named 8.
            SdSystemIdentify result = _Dictionary60.TryGetValue(id, out List<SdSystemIdentify> value) ?
                value.Find(p => { return p.PlatformType == platformType; }) :
                null;

            // in case build account for Win 11
            if(result != null && result.OsType == Db.OsType.Win10)
                UpdateForWin11Server2022(result, build);
            return result;
        }
        /// <summary>
        /// Only workstation entries change, and server entries pass through untouched. Every row
        /// returned by the WMI query is checked, and a caption containing Windows 11 sets Win11 and
        /// name 11.
        /// </summary>
        private static void UpdateForWin11Server2022(SdSystemIdentify sdSystemId, int build)
        {
            try
            {
                using (Management.ManagementObjectSearcher searcher = new Management.ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem"))
                {
                    foreach (Management.ManagementObject queryObj in searcher.Get())
                    {
                        if (sdSystemId.PlatformType == Db.OsPlatformType.Workstation && queryObj.Properties["Caption"].Value.ToString().Contains("Windows 11"))
                        {
                            sdSystemId.OsType = Db.OsType.Win11;
                            sdSystemId.Name = "11";
                        }
                    }
                }
            }
            catch
            {
                // Any failure in the query, including a missing Caption value, falls back to the
                // build: a workstation at build 22621 becomes Win11, one at 19045 stays Win10.
                if (sdSystemId.PlatformType == Db.OsPlatformType.Workstation && build >= 22000)
                {
                    sdSystemId.OsType = Db.OsType.Win11;
                    sdSystemId.Name = "11";
                }
            }
        }

        public static SdSystemIdentify Find100(string idStr, Db.OsPlatformType platformType)
        {
            // Throws on non-numeric text; a build missing from the table, such as 22631, gives
            // null rather than the nearest lower build.
            int id = System.Convert.ToInt32(idStr);
            LogFile.Current.Write($"SdSystemIdentify.Find100 id: {id}, platformType: {platformType}");

            return _Dictionary100.TryGetValue(id, out List<SdSystemIdentify> value) ?
                value.Find(p => { return p.PlatformType == platformType; }) :
                null;
        }
    }
}
