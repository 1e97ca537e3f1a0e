/*
 * Builds map IDs for an installed product from a detected Windows service and its registry
 * installation key. Add first calls GetVersionStr, which tries each service name until one is
 * detected, takes its services directory, and walks up the detected version directory to find a
 * version-like folder name. That version selects the key under HKLM. The services directory, the
 * version and each non-empty mapped registry value are gathered and written together under Source.
 * Subclasses supply the names, files, key segment and value maps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Diag.Collect.Win.Detect;
using Diag.Collect.Win.Api.Registry;
using Diag.Database;
using Diag.Database.Models;
using Diag.Database.Models.Win;
using Diag.Lib;

namespace Diag.Collect.Products.Win.Dlp
{
    public abstract class MapIdsDlpWin
    {
        protected abstract string Source { get; }
        protected abstract string ServicesIdDir { get; }
        protected abstract string ServiceVersionIdInfo { get; }

        public abstract string VerFile { get; }
        public abstract string ConfFile { get; }
        public abstract List<string> ServiceNames { get; }
        public abstract List<Shared.Dlp.Shared.RegValueMap> RegValueMaps { get; }
        public abstract string RegKey { get; }

        /// <summary>
        /// If the Installation key cannot be opened it returns before writing anything; after an
        /// exception, the items gathered so far are still written.
        /// </summary>
        public void Add(UserData userData)
        {
            var dlpVersion = GetVersionStr(userData, out var serverDir);
            var mapIdItems = new List<MapIdItem>();
            try
            {
                // For example, RegKey "Enforce Server" and version "15.8" give a path ending in
                // Enforce Server\15.8\Installation; a null version leaves that segment empty.
                var path = $@"HKEY_LOCAL_MACHINE\SOFTWARE\Alvovio\Data Loss Prevention\{RegKey}\{dlpVersion}\Installation";
                using (var installKey = new RegKey(OsRedirection.None, userData.DbConfig.PlatformId, path).Open())
                {
                    if (installKey == null) return;
                    mapIdItems.Add(new MapIdItem(ServicesIdDir, serverDir));
                    mapIdItems.Add(new MapIdItem(ServiceVersionIdInfo, dlpVersion));

                    foreach (var valueMap in RegValueMaps)
                    {
                        var value = installKey.GetValueAsString(valueMap.RegValue);
                        // A trailing slash is stripped before the value is stored.
                        if (!value.IsNullOrEmpty()) mapIdItems.Add(new MapIdItem(valueMap.MapId, value.RemoveEndingSlash()));
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogFile.Current.Write(ex);
            }
            MapIdItem.Add(userData.DbConfig, Source, mapIdItems);
        }

        string GetVersionStr(UserData userData, out string serverDir)
        {
            foreach (var serviceName in ServiceNames)
            {
                var detect = new DetectByDlpService
                {
                    ServiceName = serviceName,
                    VerDir = @"Protect",
                    VerFile = VerFile,
                    ConfFile = ConfFile
                };
                // The first detected service ends the search, even when no version folder is found
                // afterwards.
                if (detect.IsDetected(userData).Item1)
                {
                    serverDir = detect.OutServicesDir;
                    var pathDir = detect.OutVerDir;
                    // Walks from the leaf upward: for "D:\Srv\15.8\Protect", "Protect" has no dot
                    // or digit, so the parent "15.8" is returned; at a drive root GetDirectoryName
                    // yields null and the loop ends with null.
                    while (!pathDir.IsNullOrEmpty())
                    {
                        var dirName = System.IO.Path.GetFileName(pathDir);
                        if (dirName == null) return null;
                        if (dirName.Contains(@".") || dirName.Any(System.Char.IsDigit)) return dirName;
                        pathDir = System.IO.Path.GetDirectoryName(pathDir);
                    }
                    return null;
                }

            }
            // No service name was detected, so both the directory and the version are null.
            serverDir = null;
            return null;
        }
    }
}
