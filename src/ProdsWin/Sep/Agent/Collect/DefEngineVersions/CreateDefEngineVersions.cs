/*
 * Records installed component versions into the database. Create reads the agent configuration and
 * its feature list. For the product group, and for each installed feature group, it walks static
 * tables of DefEngVersion entries and calls AddVersion on each one, passing the shared DbWriteCmd,
 * the client type and a flag that marks engines versus definitions. Many entries list alternative
 * files tagged with ClientType flags. The tables are built once per type and shared by every
 * instance, and the only per-instance state is the writer given to the constructor.
 */
using System.Collections.Generic;
using Diag.Database.Models.Sep;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;
using Enums = Diag.Database.Models.Sep.SepAgentConfig.Enums;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect.DefEngineVersions
{
    /// <summary>
    /// This class adds the definition and engine versions
    /// </summary>
    internal class CreateDefEngineVersions
    {
        /// <summary>
        /// The database write
        /// </summary>
        private readonly DbWriteCmd _dbWrite;

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateDefEngineVersions"/> class.
        /// </summary>
        /// <param name="dbWrite">The database write.</param>
        public CreateDefEngineVersions(DbWriteCmd dbWrite)
        {
            // The writer is kept for the object's lifetime and is used both for every AddVersion
            // call and for the error log in Create. It is not checked for null here.
            _dbWrite = dbWrite;
        }

        /// <summary>
        /// Creates this instance.
        /// </summary>
        internal void Create()
        {
            // All groups run inside one try block, so an exception from any call stops every later
            // group. Versions passed to AddVersion before the failure are not undone by this
            // method, and the exception is logged instead of rethrown, so callers of Create never
            // see it.
            try
            {
                // The configuration object is read once and then reused for the client type and
                // for the cloud-managed check, so every group in one run works from the same
                // object.
                SepAgentConfig cfg = EpAgentConfig.Current.SepAgentConfig;
                // This list feeds every IsFeatureInstalled check below. A feature that appears in
                // several conditions enables several groups: for example, Behavior_Sonar enables
                // both the SONAR tables and the intrusion protection tables.
                List<SepAgentFeature> feature = EpAgentConfig.Current.SepAgentFeatures;

                //Products
                SepAgentConfig.Enums.ClientType clientType = cfg.ClientType;
                // The product group is written unconditionally, before any feature check: engines
                // first with isEngine true, then definitions with isEngine false. For example, the
                // LiveUpdate entry lists LuEng.dll under INSTALLDIR32, tagged
                // WinClient|WinServer32Bit, and under INSTALLDIR64, tagged WinServer64Bit.
                // clientType, say WinServer64Bit, is forwarded unchanged with the call alongside
                // those tags.
                AdVersionInfo(_prodEngines, clientType, true);
                // Definition tables hold SepDef objects built with an empty first argument and a
                // folder name such as PelvetroPlatformDefs or PCHDefs. Every product definition
                // entry has an empty second argument, where the engine entries give an IDS_
                // identifier.
                AdVersionInfo(_prodDefs, clientType, false);

                //AV
                if (SepAgentFeature.IsFeatureInstalled(feature, SepAgentFeature.Enums.IdType.AntiMalwareScan_AntiVirus))
                {
                    // Antivirus tables are added only when AntiMalwareScan_AntiVirus is installed.
                    // Their DefDir entries look for a folder in three steps: the DEFINITIONSROOT
                    // map value plus "Definitions" and the entry's folder, then the first line of
                    // that folder's definfo.dat that starts with CurDefs, then the subfolder named
                    // after its '='. For example, SMRDll.dll is sought in the
                    // Definitions\SMRDefs\<CurDefs value> folder.
                    AdVersionInfo(_avEngines, clientType, true);
                    // Definitions follow engines within each group, so with antivirus installed
                    // the calls run in this order: product engines, product definitions, antivirus
                    // engines, then antivirus definitions.
                    AdVersionInfo(_avDefs, clientType, false);

                    // The cloud-managed tables are nested inside the antivirus check. A
                    // cloud-managed agent without AntiMalwareScan_AntiVirus gets no peer-to-peer
                    // or remote diagnostics entries, and neither does an antivirus install that is
                    // not cloud-managed.
                    if (cfg.IsCloudManaged)
                    {
                        // This table pairs a DefDir entry, P2PManager.dll through P2PDefs, with
                        // RSDManager.dll. RSDManager.dll is listed under INSTALLDIR32 for
                        // WinClient and WinServer32Bit, and under INSTALLDIR64 for WinServer64Bit.
                        AdVersionInfo(_avEnginesCloudRu6Versions, clientType, true);
                        // The remote diagnostics definition sets IsValidIfNoDefinfo on its SepDef.
                        // It is the only definition entry in these tables that sets it; the
                        // peer-to-peer entry leaves it unset.
                        AdVersionInfo(_avDefsCloudRu6, clientType, false);
                    }
                }

                //Sonar
                if (SepAgentFeature.IsFeatureInstalled(feature, SepAgentFeature.Enums.IdType.Behavior_Sonar))
                {
                    // SONAR tables are written only for Behavior_Sonar. The framework entry lists
                    // BHClient.dll in the 32-bit or 64-bit install folder, and the engine entry
                    // lists BHEngine.dll or BHEng64.dll through BASHDefs, each tagged by platform.
                    AdVersionInfo(_sonarEngines, clientType, true);
                    // The SONAR definition names the same BASHDefs folder that the SONAR engine's
                    // DefDir entries resolve through.
                    AdVersionInfo(_sonarDefs, clientType, false);
                }

                //Insight Download Protection
                //Or Web And Cloud Application Control
                //Or Behavior_Sonar
                if ((SepAgentFeature.IsFeatureInstalled(feature, SepAgentFeature.Enums.IdType.Insight_DownloadProtection))
                    || (SepAgentFeature.IsFeatureInstalled(feature, SepAgentFeature.Enums.IdType.DownloadScan_AntiVirus))
                    || (SepAgentFeature.IsFeatureInstalled(feature, SepAgentFeature.Enums.IdType.Behavior_Sonar)))
                {
                    // Any one of three features adds these tables, and the condition is evaluated
                    // once, so an agent with all three still gets a single set of entries. The
                    // engine entry and the browser engine entry name the same IPSEng32.dll and
                    // IPSEng64.dll files under IPSDefs.
                    AdVersionInfo(_cidsEngines, clientType, true);
                    // _cidsDefs has no entries, so the loop in AdVersionInfo runs zero times and
                    // this call writes nothing. The IPSDefs definition entry sits in the antivirus
                    // definitions table instead, so it depends on the antivirus feature rather
                    // than on this condition.
                    AdVersionInfo(_cidsDefs, clientType, false);
                }

                //ASR
                if (SepAgentFeature.IsFeatureInstalled(feature, SepAgentFeature.Enums.IdType.AppHardening))
                {
                    // Application hardening writes two engine tables before its definitions. The
                    // first holds DCS Agent and Common Agent Framework, both relative paths under
                    // the BASEDIR mapped folder, rather than install folder or definitions paths.
                    AdVersionInfo(_appHardeningEngines, clientType, true);
                    // The second table is also written with isEngine true, so its AppHardening.dll
                    // entry, found through AsrDefs and its CurDefs line, follows the two BASEDIR
                    // entries.
                    AdVersionInfo(_appHardeningEnginesV2, clientType, true);
                    // The Attack Surface Reduction definition names AsrDefs, the same folder the
                    // engine entry above resolves through definfo.dat.
                    AdVersionInfo(_appHardeningDefs, clientType, false);
                }

                //AD Defense
                if (SepAgentFeature.IsFeatureInstalled(feature, SepAgentFeature.Enums.IdType.Exploit_StackProtection))
                {
                    // Threat Defense for Active Directory is gated on Exploit_StackProtection. Its
                    // framework file CsrssDrvLoadDll.dll is listed in both install folders by
                    // platform tag, and its engine files come through TDADDefs.
                    AdVersionInfo(_aDDefenseEngines, clientType, true);
                    // Each definition call follows its engine call, so the TDADDefs definition is
                    // written after both Threat Defense engine entries.
                    AdVersionInfo(_aDDefenseDefs, clientType, false);
                }

                //Download Insight
                if (SepAgentFeature.IsFeatureInstalled(feature, SepAgentFeature.Enums.IdType.DownloadScan_AntiVirus))
                {
                    // DownloadScan_AntiVirus gates the browser extension tables here and is also
                    // one arm of the intrusion protection condition above. It therefore produces
                    // entries in both groups, intrusion protection first.
                    AdVersionInfo(_downloadEngines, clientType, true);
                    // The engine and the definition both point at WebExtDefs; the engine entry
                    // looks for webextbridge.exe in that folder's current CurDefs subfolder.
                    AdVersionInfo(_downloadDefs, clientType, false);
                }

                //ACM
                if (SepAgentFeature.IsFeatureInstalled(feature, SepAgentFeature.Enums.IdType.Insight_DownloadProtection))
                {
                    // This group has only a definitions table, so nothing is passed here with
                    // isEngine true. Insight_DownloadProtection also satisfies the intrusion
                    // protection condition above.
                    AdVersionInfo(_dcMainDefs, clientType, false);
                }

                //NTR
                if (SepAgentFeature.IsFeatureInstalled(feature, SepAgentFeature.Enums.IdType.Insight_CloudAndWebAccessProtection))
                {
                    // This group is gated on Insight_CloudAndWebAccessProtection. Both engine
                    // entries have empty identifier strings. The framework lists NTRMgr.dll under
                    // INSTALLDIR32, tagged WinClient|WinServer32Bit, and under INSTALLDIR64,
                    // tagged WinServer64Bit.
                    AdVersionInfo(_ntrEngines, clientType, true);
                    // This is the last group, so an exception in any earlier group skips it.
                    AdVersionInfo(_ntrDefs, clientType, false);
                }
            }
            catch (System.Exception ex)
            {
                // The error is logged through the same writer used for the versions, with a new
                // ObjectName and the Error log type. After that, Create returns normally, leaving
                // every group after the failing call unwritten.
                ex.LogDatabase(_dbWrite, new ObjectName(), SdCmdLog.Enums.LogType.Error);
            }
        }

        /// <summary>
        /// Ads the version information.
        /// </summary>
        /// <param name="defEngVersions">The definition engine versions.</param>
        /// <param name="clientType">Type of the client.</param>
        /// <param name="isEngine">if set to <c>true</c> [is engine].</param>
        private void AdVersionInfo(List<DefEngVersion> defEngVersions, SepAgentConfig.Enums.ClientType clientType, bool isEngine)
        {
            // Entries are handed over in list order, with one AddVersion call each. An empty list,
            // as with _cidsDefs, does nothing, and a null list would throw a
            // NullReferenceException that Create's catch block logs.
            foreach (DefEngVersion defEngVersion in defEngVersions)
            {
                // The same writer, client type and flag go to every entry. Any exception from
                // AddVersion ends this loop and propagates to Create, which skips the rest of this
                // list and every later group.
                defEngVersion.AddVersion(_dbWrite, clientType, isEngine);
            }
        }

        #region Define Engines, Defs
        /// <summary>
        /// The product engines
        /// </summary>
        private static readonly List<DefEngVersion> _prodEngines = new List<DefEngVersion>
        {
            new DefEngVersion
            (
                "Common Client",
                "IDS_TROUBLESHOOTING_VERSIONS_COMMONCLIENT",
                new SepMap("ccLib.dll", SdMap.GetNameFromId("SepAgent.Dir.INSTALLDIR32"))
            ),
            new DefEngVersion
            (
                "LiveUpdate",
                "IDS_TROUBLESHOOTING_VERSIONS_LIVEUPDATE",
                new List<DefEngFile>
                {
                    new SepMap("LuEng.dll", SdMap.GetNameFromId("SepAgent.Dir.INSTALLDIR32"), Enums.ClientType.WinClient | Enums.ClientType.WinServer32Bit),
                    new SepMap("LuEng.dll", SdMap.GetNameFromId("SepAgent.Dir.INSTALLDIR64"), Enums.ClientType.WinServer64Bit)
                }
            ),
            new DefEngVersion
            (
                "PelvetroEvent",
                "IDS_TROUBLESHOOTING_VERSIONS_SYMEVENT",
                new List<DefEngFile>
                {
                    new WinDriver("PelvetroEvent.sys", Enums.ClientType.WinServer32Bit),
                    new WinDriver("PelvetroEvent64x86.sys", Enums.ClientType.WinClient) { IsDisableWow64 = true },
                    new WinDriver("PelvetroEvent64x86.sys", Enums.ClientType.WinServer64Bit)
                }
            ),
            new DefEngVersion
            (
                "Common Network Transport Engine",
                "IDS_TROUBLESHOOTING_VERSIONS_STICENGINE",
                new List<DefEngFile>
                {
                    new DefDir("Stic.dll", "STICDefs", Enums.ClientType.WinClient | Enums.ClientType.WinServer32Bit),
                    new DefDir("stic64.dll", "STICDefs", Enums.ClientType.WinServer64Bit)
                }
            ),
            new DefEngVersion
            (
                "Common Network Transport Framework",
                "IDS_TROUBLESHOOTING_VERSIONS_STIC_FRAMEWORK",
                new List<DefEngFile>
                {
                    new SepMap("sticprxy.dll", SdMap.GetNameFromId("SepAgent.Dir.INSTALLDIR32"), Enums.ClientType.WinClient | Enums.ClientType.WinServer32Bit),
                    new SepMap("sticprxy.dll", SdMap.GetNameFromId("SepAgent.Dir.INSTALLDIR64"), Enums.ClientType.WinServer64Bit)
                }
            ),
            new DefEngVersion
            (
                "Alvovio Endpoint Foundation Framework",
                "IDS_TROUBLESHOOTING_VERSIONS_SEF_FRAMEWORK",
                new List<DefEngFile>
                {
                    new SepMap("spifc.dll", SdMap.GetNameFromId("SepAgent.Dir.INSTALLDIR64"), Enums.ClientType.WinServer64Bit),
                    new SepMap("spifc.dll", SdMap.GetNameFromId("SepAgent.Dir.INSTALLDIR32"), Enums.ClientType.WinClient | Enums.ClientType.WinServer32Bit)
                }
            ),
            new DefEngVersion
            (
                "Alvovio Endpoint Foundation Engine",
                "IDS_TROUBLESHOOTING_VERSIONS_SEF_ENGINE",
                new List<DefEngFile>
                {
                    new DefDir("speng32.dll", "PelvetroPlatformDefs", Enums.ClientType.WinServer32Bit),
                    new DefDir("speng64.dll", "PelvetroPlatformDefs", Enums.ClientType.WinClient | Enums.ClientType.WinServer64Bit)
                }
            ),
            new DefEngVersion
            (
                "Policy and Command Handler Framework",
                "IDS_TROUBLESHOOTING_VERSIONS_PCH_FRAMEWORK",
                new List<DefEngFile>
                {
                    new SepMap("PCHMgr.dll", SdMap.GetNameFromId("SepAgent.Dir.INSTALLDIR32"), Enums.ClientType.WinClient | Enums.ClientType.WinServer32Bit),
                    new SepMap("PCHMgr.dll", SdMap.GetNameFromId("SepAgent.Dir.INSTALLDIR64"), Enums.ClientType.WinServer64Bit)
                }
            ),
            new DefEngVersion("Policy and Command Handler Engine", "IDS_TROUBLESHOOTING_VERSIONS_PCH_ENGINE",
                new DefDir("PCHEnroll.dll", "PCHDefs")
            )
        };

        /// <summary>
        /// The product defs
        /// </summary>
        private static readonly List<DefEngVersion> _prodDefs = new List<DefEngVersion>
        {
            new DefEngVersion("Alvovio Endpoint Foundation", "", new SepDef(string.Empty, "PelvetroPlatformDefs")),
            new DefEngVersion("SCD", "", new SepDef(string.Empty, "ccSubSDK_SCD_Defs")),
            new DefEngVersion("Policy and Command Handler", "", new SepDef(string.Empty, "PCHDefs")),
            new DefEngVersion("Host Integrity", "", new SepDef(string.Empty, "HIDefs")),
            new DefEngVersion("EFA Signatures", "", new SepDef(string.Empty, "EfaVTDefs")),
            new DefEngVersion("Common Network Transport Library and Configuration", "", new SepDef(string.Empty, "STICDefs"))
        };

        /// <summary>
        /// The av engines
        /// </summary>
        private static readonly List<DefEngVersion> _avEngines = new List<DefEngVersion>
        {
            new DefEngVersion
            (
                "Auto-Protect Kernel Driver",
                "IDS_TROUBLESHOOTING_VERSIONS_SAVREALTIMEPROTECTION",
                new List<DefEngFile>
                {
                    new SepMap("SRTSP64.sys", SdMap.GetNameFromId("SepAgent.Dir.SEPDRIVERDIR"), Enums.ClientType.WinClient) { IsDisableWow64 = true },
                    new SepMap("SRTSP.sys", SdMap.GetNameFromId("SepAgent.Dir.SEPDRIVERDIR"), Enums.ClientType.WinServer32Bit),
                    new SepMap("srtspx64.sys", SdMap.GetNameFromId("SepAgent.Dir.SEPDRIVERDIR"), Enums.ClientType.WinServer64Bit)
                }
            ),
            new DefEngVersion
            (
                "Auto-Protect User Mode Interface",
                "IDS_TROUBLESHOOTING_VERSIONS_AUTOPROTECT",
                new List<DefEngFile>
                {
                    new SepMap("srtsp64.dll", SdMap.GetNameFromId("SepAgent.Dir.INSTALLDIR64")),
                    new SepMap("srtsp32.dll", SdMap.GetNameFromId("SepAgent.Dir.INSTALLDIR32"))
                }
            ),
            new DefEngVersion(
                "Power Eraser Engine",
                "IDS_TROUBLESHOOTING_VERSIONS_SMRENGINE",
                new DefDir("SMRDll.dll", "SMRDefs")
            ),
            new DefEngVersion
            (
                "Endpoint Detection and Response Framework",
                "IDS_TROUBLESHOOTING_VERSIONS_EDR_FRAMEWORK",
                new List<DefEngFile>
                {
                    new SepMap("EDRMgr.dll", SdMap.GetNameFromId("SepAgent.Dir.INSTALLDIR32"), Enums.ClientType.WinClient | Enums.ClientType.WinServer32Bit),
                    new SepMap("EDRMgr.dll", SdMap.GetNameFromId("SepAgent.Dir.INSTALLDIR64"), Enums.ClientType.WinServer64Bit)
                }
            ),
            new DefEngVersion(
                "Endpoint Detection and Response Engine",
                "IDS_TROUBLESHOOTING_VERSIONS_EDR_ENGINE",
                new DefDir("EDRStore.dll", "EDRDefs")
            ),
            new DefEngVersion
            (
                "SDS Engine",
                "IDS_TROUBLESHOOTING_VERSIONS_SDSENGINE",
                new List<DefEngFile>
                {
                    new DefDir("sds_engine_x86.dll", "SDSDefs", Enums.ClientType.WinServer32Bit),
                    new DefDir("sds_engine_x64.dll", "SDSDefs", Enums.ClientType.WinClient | Enums.ClientType.WinServer64Bit)
                }
            ),
            new DefEngVersion
            (
                "Eraser",
                "IDS_TROUBLESHOOTING_VERSIONS_ERASER",
                new List<DefEngFile>
                {
                    new DefDir("cceraser.dll", "SDSDefs", Enums.ClientType.WinClient | Enums.ClientType.WinServer32Bit),
                    new DefDir("Eraser64.dll", "SDSDefs", Enums.ClientType.WinServer64Bit)
                }
            )
        };

        /// <summary>
        /// The av defs
        /// </summary>
        private static readonly List<DefEngVersion> _avDefs = new List<DefEngVersion>
        {
            new DefEngVersion("Endpoint Detection and Response", "IDS_TROUBLESHOOTING_VERSIONS_EDR_DEFS", new SepDef(string.Empty, "EDRDefs")),
            new DefEngVersion("Intrusion Protection", "IDS_TROUBLESHOOTING_VERSIONS_IPS", new SepDef(string.Empty, "IPSDefs")),
            new DefEngVersion("Power Eraser", "IDS_TROUBLESHOOTING_VERSIONS_SMRDEFS", new SepDef(string.Empty, "SMRDefs")),
            new DefEngVersion("Reputation Settings", "IDS_TROUBLESHOOTING_VERSIONS_IRONSETTINGS", new SepDef(string.Empty, "IronSettingsDefs")),
            new DefEngVersion("Alvovio Allow List", "IDS_TROUBLESHOOTING_VERSIONS_IRONWHITELIST", new SepDef(string.Empty, "IronWhitelistDefs")),
            new DefEngVersion("Revocation List", "IDS_TROUBLESHOOTING_VERSIONS_IRONREVLIST", new SepDef(string.Empty, "IronRevocationDefs")),
            new DefEngVersion("Virus & Spyware SDS (Reduced)", "", new SepDef(string.Empty, "SDSDefs")),
            new DefEngVersion("Portal List", "IDS_TROUBLESHOOTING_VERSIONS_APPORTAL", new SepDef(string.Empty, "SRTSPSettingsDefs"))
        };

        /// <summary>
        /// The av engines cloud ru6 versions
        /// </summary>
        private static readonly List<DefEngVersion> _avEnginesCloudRu6Versions = new List<DefEngVersion>
        {
            new DefEngVersion(
                "Peer-to-Peer Content Engine",
                "IDS_TROUBLESHOOTING_VERSIONS_P2PENGINE",
                new DefDir("P2PManager.dll", "P2PDefs")
            ),
            new DefEngVersion
            (
                "Remote Diagnostics Framework",
                "IDS_TROUBLESHOOTING_VERSIONS_RSD_FRAMEWORK",
                new List<DefEngFile>
                {
                    new SepMap("RSDManager.dll", SdMap.GetNameFromId("SepAgent.Dir.INSTALLDIR32"), Enums.ClientType.WinClient | Enums.ClientType.WinServer32Bit),
                    new SepMap("RSDManager.dll", SdMap.GetNameFromId("SepAgent.Dir.INSTALLDIR64"), Enums.ClientType.WinServer64Bit)
                }
            )
        };

        /// <summary>
        /// The av defs cloud ru6
        /// </summary>
        private static readonly List<DefEngVersion> _avDefsCloudRu6 = new List<DefEngVersion>
        {
            new DefEngVersion("Peer-to-Peer Content", "IDS_TROUBLESHOOTING_VERSIONS_P2P_DEFS", new SepDef(string.Empty, "P2PDefs")),
            new DefEngVersion("Remote Diagnostics", "IDS_TROUBLESHOOTING_VERSIONS_RSD_DEFS", new SepDef(string.Empty, "RSDDefs")
            {
                IsValidIfNoDefinfo = true
            })
        };

        /// <summary>
        /// The sonar engines
        /// </summary>
        private static readonly List<DefEngVersion> _sonarEngines = new List<DefEngVersion>
        {
            new DefEngVersion
            (
                "SONAR Framework",
                "IDS_TROUBLESHOOTING_VERSIONS_SONAR_FRAMEWORK",
                new List<DefEngFile>
                {
                    new SepMap("BHClient.dll", SdMap.GetNameFromId("SepAgent.Dir.INSTALLDIR32"), Enums.ClientType.WinClient | Enums.ClientType.WinServer32Bit),
                    new SepMap("BHClient.dll", SdMap.GetNameFromId("SepAgent.Dir.INSTALLDIR64"), Enums.ClientType.WinServer64Bit)
                }
            ),
            new DefEngVersion
            (
                "SONAR Engine",
                "IDS_TROUBLESHOOTING_VERSIONS_SONAR_ENGINE",
                new List<DefEngFile>
                {
                    new DefDir("BHEngine.dll", "BASHDefs", Enums.ClientType.WinClient | Enums.ClientType.WinServer32Bit),
                    new DefDir("BHEng64.dll", "BASHDefs", Enums.ClientType.WinServer64Bit)
                })
        };

        /// <summary>
        /// The sonar defs
        /// </summary>
        private static readonly List<DefEngVersion> _sonarDefs = new List<DefEngVersion>
        {
            new DefEngVersion("SONAR", "", new SepDef(string.Empty, "BASHDefs"))
        };

        /// <summary>
        /// The cids engines
        /// </summary>
        private static readonly List<DefEngVersion> _cidsEngines = new List<DefEngVersion>
        {
            new DefEngVersion
            (
                "Intrusion Protection Framework",
                "IDS_TROUBLESHOOTING_VERSIONS_IPS_FRAMEWORK",
                new List<DefEngFile>
                {
                    new SepMap("IDSaux.dll", SdMap.GetNameFromId("SepAgent.Dir.INSTALLDIR32"), Enums.ClientType.WinClient | Enums.ClientType.WinServer32Bit),
                    new SepMap("IDSaux.dll", SdMap.GetNameFromId("SepAgent.Dir.INSTALLDIR64"), Enums.ClientType.WinServer64Bit)
                }
            ),
            new DefEngVersion
            (
                "Intrusion Protection Engine",
                "IDS_TROUBLESHOOTING_VERSIONS_IPS_ENGINE",
                new List<DefEngFile>
                {
                    new DefDir("IPSEng32.dll", "IPSDefs", Enums.ClientType.WinClient | Enums.ClientType.WinServer32Bit),
                    new DefDir("IPSEng64.dll", "IPSDefs", Enums.ClientType.WinServer64Bit)
                }
            ),
            new DefEngVersion(
                "Intrusion Protection Browser Engine",
                "IDS_TROUBLESHOOTING_VERSIONS_IPS_BROWSER",
                new List<DefEngFile>
                {
                    new DefDir("IPSEng32.dll", "IPSDefs", Enums.ClientType.WinClient | Enums.ClientType.WinServer32Bit),
                    new DefDir("IPSEng64.dll", "IPSDefs", Enums.ClientType.WinServer64Bit)
                }
            )
        };

        /// <summary>
        /// The cids defs
        /// </summary>
        private static readonly List<DefEngVersion> _cidsDefs = new List<DefEngVersion>
        {
        };

        /// <summary>
        /// The application hardening engines
        /// </summary>
        private static readonly List<DefEngVersion> _appHardeningEngines = new List<DefEngVersion>
        {
            new DefEngVersion
            (
                "DCS Agent",
                "IDS_TROUBLESHOOTING_VERSIONS_DCS_ENGINE",
                new SepMap(@"SAEP\IDS\bin\SISIDSService.exe", SdMap.GetNameFromId("SepAgent.Dir.BASEDIR"))
            ),
            new DefEngVersion
            (
                "Common Agent Framework",
                "IDS_TROUBLESHOOTING_VERSIONS_COMMON_AGENT_FRAMEWORK",
                new SepMap(@"SAEP\Common Agent Framework\CAFServiceMain.exe", SdMap.GetNameFromId("SepAgent.Dir.BASEDIR"))
            )
        };

        /// <summary>
        /// The application hardening engines v2
        /// </summary>
        private static readonly List<DefEngVersion> _appHardeningEnginesV2 = new List<DefEngVersion>
        {
            new DefEngVersion("Attack Surface Reduction Engine", "",
                new DefDir("AppHardening.dll", "AsrDefs")
            )
        };

        /// <summary>
        /// The application hardening defs
        /// </summary>
        private static readonly List<DefEngVersion> _appHardeningDefs = new List<DefEngVersion>
        {
            new DefEngVersion("Attack Surface Reduction", "", new SepDef(string.Empty, "AsrDefs"))
        };

        /// <summary>
        /// The a d defense engines
        /// </summary>
        private static readonly List<DefEngVersion> _aDDefenseEngines = new List<DefEngVersion>
        {
            new DefEngVersion
            (
                "Threat Defense for Active Directory Framework",
                "IDS_TROUBLESHOOTING_VERSIONS_TDAD_FRAMEWORK",
                new List<DefEngFile>
                {
                    new SepMap("CsrssDrvLoadDll.dll", SdMap.GetNameFromId("SepAgent.Dir.INSTALLDIR32"), Enums.ClientType.WinClient | Enums.ClientType.WinServer32Bit),
                    new SepMap("CsrssDrvLoadDll.dll", SdMap.GetNameFromId("SepAgent.Dir.INSTALLDIR64"), Enums.ClientType.WinServer64Bit)
                }
            ),
            new DefEngVersion(
                "Threat Defense for Active Directory Engine",
                "IDS_TROUBLESHOOTING_VERSIONS_TDAD_ENGINE",
                new List<DefEngFile>
                {
                    new DefDir("SETDADEFAx86.dll", "TDADDefs", Enums.ClientType.WinClient | Enums.ClientType.WinServer32Bit),
                    new DefDir("SETDADEFAx64.dll", "TDADDefs", Enums.ClientType.WinServer64Bit)
                }
            )
        };

        /// <summary>
        /// The a d defense defs
        /// </summary>
        private static readonly List<DefEngVersion> _aDDefenseDefs = new List<DefEngVersion>
        {
            new DefEngVersion("Threat Defense for Active Directory", "", new SepDef(string.Empty, "TDADDefs"))
        };

        /// <summary>
        /// The download engines
        /// </summary>
        private static readonly List<DefEngVersion> _downloadEngines = new List<DefEngVersion>
        {
            new DefEngVersion("Browser Extension Engine", "", new DefDir("webextbridge.exe", "WebExtDefs"))
        };

        /// <summary>
        /// The download defs
        /// </summary>
        private static readonly List<DefEngVersion> _downloadDefs = new List<DefEngVersion>
        {
            new DefEngVersion("Browser Extension", "", new SepDef(string.Empty, "WebExtDefs"))
        };

        /// <summary>
        /// The dc main defs
        /// </summary>
        private static readonly List<DefEngVersion> _dcMainDefs = new List<DefEngVersion>
        {
            new DefEngVersion("Application Control Data", "", new SepDef(string.Empty, "ACDefs"))
        };

        /// <summary>
        /// The NTR engines
        /// </summary>
        private static readonly List<DefEngVersion> _ntrEngines = new List<DefEngVersion>
        {
            new DefEngVersion("Web and Cloud Access Protection Engine", "", new DefDir("ClientIdAuth.dll", "NTRDefs")),
            new DefEngVersion(
                "Web and Cloud Access Protection Framework",
                "",
                new List<DefEngFile>
                {
                    new SepMap("NTRMgr.dll", SdMap.GetNameFromId("SepAgent.Dir.INSTALLDIR32"), Enums.ClientType.WinClient | Enums.ClientType.WinServer32Bit),
                    new SepMap("NTRMgr.dll", SdMap.GetNameFromId("SepAgent.Dir.INSTALLDIR64"), Enums.ClientType.WinServer64Bit)
                }
            )
        };

        /// <summary>
        /// The NTR defs
        /// </summary>
        private static readonly List<DefEngVersion> _ntrDefs = new List<DefEngVersion>
        {
            new DefEngVersion("Web and Cloud Access Protection", "", new SepDef(string.Empty, "NTRDefs"))
        };
        #endregion
    }
}
