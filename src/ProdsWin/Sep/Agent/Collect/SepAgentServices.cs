/*
 * Builds the list of services and drivers that the inherited ServicesStatus check looks for, by
 * appending entries to the inherited ServiceVersionChecks list in UpdateVersionChecks. Five static
 * lists act as templates: one is added on every platform, one holds entries that carry version
 * strings, and three are CPU-specific pairs. AddServicesByOs picks exactly one of the CPU-specific
 * pairs. Further entries depend on the platform flags, the product version, a feature read from
 * EpAgentConfig.Current, and an optional service name looked up in the database maps.
 */
using System;
using System.Collections.Generic;
using Diag.Collect.Win.Api.Service;
using Diag.Database.Models.Sep;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect
{
    public class SepAgentServices : ServicesStatus
    {
        public override bool IsRuVersion { get; set; } = true;

        private static readonly List<ServiceVersionCheck> _allServices = new List<ServiceVersionCheck>
        {
            new ServiceVersionCheck("SRTSP"),
            new ServiceVersionCheck("SRTSPX"),
            new ServiceVersionCheck("PelvetroEvent"),
            new ServiceVersionCheck("SNAC"),
            new ServiceVersionCheck("SepMasterService"),
            new ServiceVersionCheck("PelvetroIRON"),
            new ServiceVersionCheck("PelvetroEFASI"),
            new ServiceVersionCheck("SYMNETS"),
            new ServiceVersionCheck("PelvetroELAM"),
            new ServiceVersionCheck("Teefer2")
        };

        /// <summary>
        /// Each entry here fills only one of the two version slots. The first two give only the
        /// third argument and the last three only the second, unlike the two-value entries in
        /// _saepServices and SepLpsService.
        /// </summary>
        private static readonly List<ServiceVersionCheck> _versionedServices = new List<ServiceVersionCheck>
            {
                new ServiceVersionCheck("eeCtrl", null, "14.2.2000"),
                new ServiceVersionCheck("EraserUtilRebootDrv", null, "14.2.1000"),

                new ServiceVersionCheck("sepWscSvc", "14.2.1000", null),
                new ServiceVersionCheck("PelvetroEvnt", "14.3", null),
                new ServiceVersionCheck("SepScanService", "14.3", null)
            };

        private static readonly List<ServiceVersionCheck> _arm64Services = new List<ServiceVersionCheck>
        {
            new ServiceVersionCheck("BHDrvm64"),
            new ServiceVersionCheck("IDSarm64")
        };

        private static readonly List<ServiceVersionCheck> _win64Services = new List<ServiceVersionCheck>
        {
            new ServiceVersionCheck("BHDrvx64"),
            new ServiceVersionCheck("IDSVia64")
        };

        private static readonly List<ServiceVersionCheck> _win32Services = new List<ServiceVersionCheck>
        {
            new ServiceVersionCheck("BHDrvx86"),
            new ServiceVersionCheck("IDSVix86")
        };

        private static readonly List<ServiceVersionCheck> _saepServices = new List<ServiceVersionCheck>
        {
            new ServiceVersionCheck("CAF", "14.1.1000","14.2.1000"),
            new ServiceVersionCheck("heCAF", "14.2.1000","14.3.4000"),
            new ServiceVersionCheck("SISIPSDeviceFilter", "14.1.1000","14.3.4000"),
            new ServiceVersionCheck("SISIPSDriver", "14.1.1000","14.3.4000"),
            new ServiceVersionCheck("SISIPSFileFilter", "14.1.1000","14.3.4000"),
            new ServiceVersionCheck("SISIPSService", "14.1.1000","14.3.4000"),
            new ServiceVersionCheck("SISIDSService", "14.1.1000","14.3.4000"),
            new ServiceVersionCheck("SISIPSUtil", "14.1.1000","14.3.4000"),
            new ServiceVersionCheck("SISIDSRegDrv", "14.1.1000","14.3.4000"),
            new ServiceVersionCheck("SISIPSNetFilter", "14.1.1000","14.3.4000")
        };

        public override string NameSpace => new ObjectName().Namespace;

        protected override string InitialTitle
#pragma warning restore SA1202 // Elements should be ordered by access
        {
            get { return "Checking Endpoint Protection Agent Services"; }
        }

#pragma warning disable SA1201 // Elements should appear in the correct order
        /// <summary>
        /// Appends in a fixed order: the shared list, the versioned list, two drivers unless the
        /// platform is ARM64, the CPU-specific pair with SepLpsService, the feature-gated list,
        /// then the mapped name. For example, a Win64 platform at product 14.3 gets 10 + 5 + 2 + 2
        /// + 1 = 20 entries before the feature and map steps.
        /// </summary>
        protected override void UpdateVersionChecks(UserData userData, Version productVersion)
        {
            ServiceVersionChecks.AddRange(_allServices);
            ServiceVersionChecks.AddRange(_versionedServices);
            var platformId = userData.DbConfig.PlatformId;
            // SysPlant and SyDvCtrl are skipped only when the WinArm64 flag is set, so Win64 and
            // 32-bit platforms both get them.
            if (!platformId.HasFlag(SdOs.PlatformId.WinArm64))
            {
                ServiceVersionChecks.Add(new ServiceVersionCheck("SysPlant"));
                ServiceVersionChecks.Add(new ServiceVersionCheck("SyDvCtrl"));
            }

            AddServicesByOs(platformId, productVersion);
            // Both conditions must hold. Version.CompareTo ranks a missing component below any
            // given one, so a product version of 14.1.1000.0 passes while 14.1.999 does not.
            if (SepAgentFeature.IsFeatureInstalled(EpAgentConfig.Current.SepAgentFeatures, SepAgentFeature.Enums.IdType.SaepFdSAEP) &&
                productVersion.CompareTo(new Version(14, 1, 1000)) >= 0)
            {
                ServiceVersionChecks.AddRange(_saepServices);
            }

            // This service name comes from the database maps instead of a fixed list. If the key
            // is missing or its entry is null, nothing is added.
            if (userData.DbFile.DbData.SdMaps.TryFind("SepAgent.Dir.CCSETSERVICENAME", out var map) &&
                map != null)
            {
                ServiceVersionChecks.Add(new ServiceVersionCheck(map.Value));
            }
        }

        private void AddServicesByOs(SdOs.PlatformId platformId, Version productVersion)
        {
            // ARM64 is tested first, so a platform id carrying both the WinArm64 and Win64 flags
            // gets the ARM64 pair. A platform with neither flag falls back to the 32-bit pair.
            if (platformId.HasFlag(SdOs.PlatformId.WinArm64))
            {
                ServiceVersionChecks.AddRange(_arm64Services);
            }
            else if (platformId.HasFlag(SdOs.PlatformId.Win64))
            {
                ServiceVersionChecks.AddRange(_win64Services);
            }
            else
            {
                ServiceVersionChecks.AddRange(_win32Services);
            }

            // SepLpsService is added only off ARM64 and from product 14.2.2000 on; for example,
            // 14.3 adds it while 14.2.1000 does not.
            if (!platformId.HasFlag(SdOs.PlatformId.WinArm64) && productVersion.CompareTo(new Version(14, 2, 2000)) >= 0)
            {
                ServiceVersionChecks.Add(new ServiceVersionCheck("SepLpsService", "14.2.2000", "14.3.8000"));
            }
        }
    }
}
