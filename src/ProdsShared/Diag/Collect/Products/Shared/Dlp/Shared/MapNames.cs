/*
 * Builds a map from map ids to install paths for a product found through its Windows service.
 * Create first asks GetVersionStr for the first detected service in ServiceNames and a version
 * folder name taken from its path. It then opens that version's Installation key in the 64-bit
 * registry view and copies each configured registry value into the map. Subclasses supply the
 * service names, version file, registry subkey and value-to-map-id pairs.
 */
using Diag.Collect.Product;
using Diag.Collect.Win.Api.Registry;
using Diag.Collect.Win.Detect;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using System.ServiceProcess;
using Diag.Script;
using Diag.Database.Models.Win;
using Diag.Lib;
using static Diag.Database.Models.DalreLin.SdMap.Enums;
using Diag.Collect.Products.Shared.Dlp.Shared;
using static Diag.ProductName;
using Diag.Collect.Win.Api.Service;

namespace Diag.Collect.Products.Shared.Dlp.Shared
{
    public abstract class MapNamesWinBase
    {
        public abstract string VerFile { get; }
        public abstract List<string> ServiceNames { get; }

        public abstract List<RegValueMap> RegValueMaps { get; }

        public abstract string RegKey { get; }


        public Dictionary<MapName, string> Create(UserData userData)
        {
            var dicMapNames = new Dictionary<MapName, string>();
            string servicesDir;
            string detect = GetVersionStr(userData, out servicesDir);

            try
            {
                string regKeyInstallInfo = $"HKEY_LOCAL_MACHINE\\SOFTWARE\\Alvovio\\Data Loss Prevention\\{RegKey}\\{detect}\\Installation";
                using (var regInstall = new Diag.Collect.Win.Api.Registry.RegKey(OsRedirection.Win64, userData.DbConfig.PlatformId, regKeyInstallInfo).Open())
                {
                    // Without the Installation key nothing is added, not even the services
                    // directory and version already found.
                    if (regInstall is null)
                        return dicMapNames;

                    dicMapNames.Add(new MapName(MapType.User, "Services"), servicesDir);
                    dicMapNames.Add(new MapName(MapType.User, "ServiceVersion"), detect);

                    // Dictionary.Add throws on a repeated key, so a MapId used twice, or equal to
                    // Services or ServiceVersion, ends the loop; the catch logs it and the entries
                    // added so far are returned.
                    foreach (RegValueMap rvm in RegValueMaps)
                    {
                        string regFolder = regInstall.GetValueAsString(rvm.RegValue, string.Empty);
                        if (!regFolder.IsNullOrEmpty())
                            dicMapNames.Add(new MapName(MapType.User, rvm.MapId), Diag.Lib.SdFileLib.RemoveEndingSlash(regFolder));
                    }
                }
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
            }

            return dicMapNames;
        }

        /// <summary>
        /// Uses the first detected service in ServiceNames and stops there, even when no version
        /// folder is found. It walks up from the version directory and returns the nearest folder
        /// name that holds a dot or a digit. For example, a version directory ending in \16.0\bin
        /// yields 16.0, since bin has neither.
        /// </summary>
        string GetVersionStr(UserData userData, out string serverDir)
        {
            foreach (var svcName in ServiceNames)
            {
                var detector = new DetectByDlpService()
                {
                    ServiceName = svcName,
                    VerDir = "Protect",
                    VerFile = VerFile,
                };

                if (detector.IsDetected(userData).Detected)
                {
                    // Set before the walk, so a detected service still reports its services
                    // directory when no version folder is found.
                    serverDir = detector.OutServicesDir;
                    string d = detector.OutVerDir;

                    while (!d.IsNullOrEmpty())
                    {
                        var fld = Path.GetFileName(d);
                        if (fld is null)
                            return null;

                        if (fld.Contains(".") || fld.Any(ch => char.IsDigit(ch)))
                        {
                            return fld;
                        }

                        d = Path.GetDirectoryName(d);
                    }

                    return null;
                }
            }

            serverDir = null;
            return null;
        }
    }

    public class RegValueMap
    {
        public string RegValue { get; set; }
        public string MapId { get; set; }

        public RegValueMap(string regValue, string mapId)
        {
            this.RegValue = regValue;
            this.MapId = mapId;
        }
    }
}
