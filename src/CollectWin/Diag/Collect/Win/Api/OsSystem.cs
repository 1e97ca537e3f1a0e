/*
 * Collects a snapshot of Windows identity data and writes it through the DbWriteCmd queue.
 * OnExecute fills one WinSystemCache from Environment.OSVersion, the edition helpers, WMI, the
 * registry and two Internet clocks, enqueues it, runs culture collection, and then enqueues BIOS
 * values as separate SdVarCache records. Several values are also copied into the shared
 * OsInfo.Current as they are derived. GetOSName needs PlatformType already set on the cache,
 * because its lookup depends on whether the system is a workstation or a server. Many helpers
 * absorb their own failures and return an empty, Unknown or sentinel value, while
 * OperationCanceledException is rethrown so the command ends as Canceled.
 */
using Diag.Collect.Lib;
using Diag.Collect.Win.Api.Registry;
using Diag.Database;
using Diag.Database.Models;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using Diag.Lib;
using Diag.Script;
using Diag.Telemetry;
using System;
using System.Globalization;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;

using Status = Diag.Script.Status;

namespace Diag.Collect.Win.Api
{
    using Script = Diag.Script;
    public class OsSystem : DbWriteCmd
    {
        #region Fields (4)

        /// <summary>
        /// Only the part before the first dot of this constant and the next one is used;
        /// SaveBiosVersion takes "SMBIOS" and "BIOS" from them as name prefixes.
        /// </summary>
        public const string constSMBIOSVersion = "SMBIOS.Version";
        public const string constBIOSVersionDate = "BIOS.Version.Date";

        public const string registryPath =
            @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\SystemInformation";

        /// <summary>
        /// Argument that IsWindowsServer hands to the IsOS import.
        /// </summary>
        private const int OS_ANYSERVER = 29;


        #endregion Fields

        #region Properties (3)

        public override string NameSpace => new ObjectName().Namespace;

        protected override string InitialTitle => "Collecting Windows OS Identification";

        /// <summary>
        /// Makes a native call on every access, and is separate from the PlatformType that
        /// OnExecute stores, which comes from SdSystemEdition.GetIsServer.
        /// </summary>
        public static bool IsWindowsServer => IsOS(OS_ANYSERVER);

        #endregion Properties

        #region Methods (18)

        /// <summary>
        /// Builds the record step by step, and the order matters: PlatformType is set before
        /// GetOSName reads it, and OsTypeChange.CorrectOsType refines the type that GetOSName
        /// reports while the raw type is kept in OsTypeOld. A Canceled license check returns before
        /// the system record is enqueued, while a license Error leaves Licensed and Genuine at
        /// Unknown and the record is still written.
        /// </summary>
        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                // SystemTimeZone comes from GetTimeZone, which gives the daylight or standard zone
                // name in effect at this moment, or empty on error.
                var osSystem = new WinSystemCache
                    {
                        PlatformID = Environment.OSVersion.Platform.ToString(),
                        ServicePack = Environment.OSVersion.ServicePack,
                        VersionString = Environment.OSVersion.VersionString,
                        Version = new OsSystemVersion(Environment.OSVersion.Version),
                        SystemDateTimeUtc = DateTimeOffset.UtcNow,
                        SystemTimeZone = GetTimeZone()
                    };
                var sdSystemEdition = new SdSystemEdition();
                // OsInfo.Current receives copies of values as they are derived, including the CPU
                // count and the configured platform id, which are not stored on the record itself.
                OsInfo.Current.Cpus = SdProcessor.Count.ToString();
                OsInfo.Current.PlatformId = userData.DbConfig.PlatformId.ToString();
                // This must run before GetOSName, which branches on this string to choose its
                // lookup table.
                osSystem.PlatformType = GetOsPlatformType(sdSystemEdition)
                    .ToString();
                OsInfo.Current.OsPlatformType = osSystem.PlatformType;
                // The out value is the OsType chosen in the same branch that produced the version
                // part of the name.
                osSystem.Name = GetOSName(sdSystemEdition, osSystem, out OsType oldOsType);
                OsInfo.Current.OsName = osSystem.Name;
                osSystem.OsTypeOld = oldOsType.ToString();
                // CorrectOsType may replace the type derived from the version numbers, using the
                // edition; the uncorrected type is kept in OsTypeOld.
                osSystem.OsType = OsTypeChange.CorrectOsType(sdSystemEdition, oldOsType)
                    .ToString();
                OsInfo.Current.OsType = osSystem.OsType;
                LogFile.Current.Write(
                    $"DalreLin Info for OsSystem Name: {osSystem.Name}, VersionString: {osSystem.VersionString}, PlatformType: {osSystem.PlatformType}");
                osSystem.EditionId = sdSystemEdition.GetEditionId();
                var osArch = GetOsArchitecture();
                osSystem.Architecture = (int)osArch;
                OsInfo.Current.OsArch = osArch.ToString();
                osSystem.Model = GetWmiComputerSystemModel(message);
                // These are placeholders that SetLicenseStatus overwrites with Yes or No only when
                // it succeeds.
                osSystem.Licensed = NotCollectedValue.Unknown.ToString();
                osSystem.Genuine = NotCollectedValue.Unknown.ToString();
                osSystem.LoadTestSignedDrivers = GetTestSignedDrivers();
                osSystem.SecureBoot = GetSecureBoot();
                // Item1 is the offset in seconds of the chosen Internet clock from the local UTC
                // clock, and Item2 is that clock's time; when no clock answered they are
                // double.MaxValue and DateTime.MinValue.
                var accuracy = GetLocalTimeAccuracy(message);
                osSystem.LocalTimeAccuracy = accuracy.Item1;
                osSystem.NetworkDateTimeUtc = accuracy.Item2;
                OsInfo.Current.OsServicePack = osSystem.ServicePack;
                if (OsSystemLicense.SetLicenseStatus(osSystem, this, message) ==
                    Status.Canceled)
                {
                    return CmdResult.Canceled();
                }
                // Culture and BIOS values follow as separate records after the system record; BIOS
                // failures other than cancellation are logged inside SaveBiosVersion and do not
                // fail the command.
                Enqueue(osSystem, message);
                new OsCulture().Collect(this);
                GetBIOSVersionDetails(message);
                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                // Cancellation raised by any CheckCancellation call in the helpers ends here as a
                // Canceled result.
                return CmdResult.Canceled();
            }
            catch (Exception ex)
            {
                ex.LogDatabase(this, new ObjectName());
                return CmdResult.ErrorExceptionReported(ex.Message, false);
            }
        }

        /// <summary>
        /// Server 2011 is treated differently than other servers
        /// Most servers refer to "shared workloads" but the Small Business Servers
        /// refer to "consolidated workloads" - the files can be identical.
        /// </summary>
        /// <param name="osSystem"></param>
        private void CorrectIfSmallBusiness2011(WinSystem osSystem)
        {
            // Server 2011 is treated differently than other servers
            // Most servers refer to "shared workloads" but the Small Business Servers
            // refer to "consolidated workloads" - the files can be identical.
            if (osSystem.OsType != OsType.Win2008R2_SBS.ToString())
            {
                return;
            }
            // Both checks must pass: the type must already be Win2008R2_SBS, and ProductName must
            // contain the 2011 product text; only then does ProductName replace the composed Name.
            if (!osSystem.ProductName.Contains("Small Business Server 2011"))
            {
                return;
            }
            osSystem.OsType = OsType.Win2008R2_SBS2011.ToString();
            osSystem.Name = osSystem.ProductName;
        }

        /// <summary>
        /// Get Time Zone.
        /// </summary>
        /// <returns>Time zone name of current system.</returns>
        internal string GetExtendedTimeZone()
        {
            const string timeZoneInformationKey =
                @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\TimeZoneInformation";
            const string timeZonesKey =
                @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion\Time Zones\";
            // The result stays empty when either registry read yields nothing; a missing key gives
            // null from Registry.GetValue, which the IsNullOrEmpty checks treat the same as empty.
            var gmt = string.Empty;

            try
            {
                // The key name read from TimeZoneInformation is appended to the Time Zones path to
                // find that zone's Display text.
                var timeZoneKeyName = (string)Microsoft.Win32.Registry.GetValue(
                    timeZoneInformationKey, "TimeZoneKeyname", "");

                if (!string.IsNullOrEmpty(timeZoneKeyName))
                {
                    var displayName = (string)Microsoft.Win32.Registry.GetValue(
                        timeZonesKey + timeZoneKeyName, "Display", "");

                    if (!string.IsNullOrEmpty(displayName))
                    {
                        gmt = displayName;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return gmt;
        }

        /// <summary>
        /// First queues a collection of the CurrentVersion key's values from the 64-bit view,
        /// without subkeys, and then reads ProductName directly. Any exception from that read gives
        /// an empty string.
        /// </summary>
        private string GetProductName(IDbConfig dbConfig, Message message)
        {
            const string regPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion";

            //AMDTL460  Registry.GetValue is not capturing all registry change that happen since Diag started
            new CollectRegKeysAndValues(dbConfig.PlatformId, message, this)
            {
                Key = regPath,
                IsSubKeysCollected = false,
                OsRedirection = OsRedirection.Win64

            }.Collect();

            try
            {
                return (string)Microsoft.Win32.Registry.GetValue(regPath, "ProductName", "");
            }
            catch
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Get the OS Name.
        /// </summary>
        /// <returns>OS's Name.</returns>
        private string GetOSName(
            SdSystemEdition sdSystemEdition,
            WinSystemCache sdSystem,
            out OsType osType)
        {
            // Composes the name as "Windows " + version part + edition + optional service pack +
            // architecture bits, and sets osType in the same branch that picks the version part.
            var osVersion = Environment.OSVersion;
            var vs = osVersion.Version;
            var strOS = new StringBuilder();
            osType = OsType.Unknown;

            if (osVersion.Platform == PlatformID.Win32Windows)
            {
                strOS.Append(OsNameWin95(vs, out osType));
            }

            else if (osVersion.Platform == PlatformID.Win32NT)
            {
                // Majors 6, 9 and 10 share the default branch with every other major. That branch
                // does a table lookup keyed on the major and minor numbers concatenated, so 6.1
                // becomes "61".
                switch (vs.Major)
                {
                    case 3:
                        strOS.Append("NT 3.51");
                        osType = OsType.NT351;
                        break;
                    case 4:
                        strOS.Append("NT 4.0");
                        osType = OsType.NT40;
                        break;
                    case 5:
                        strOS.Append(OsNameVer5(vs, out osType));
                        break;
                    case 6:
                    case 9:
                    case 10:
                    default:
                        var ver = $"{vs.Major}{vs.Minor}";
                        SdSystemIdentify sdSysID;
                        // Only 10.0 splits by platform. Servers are looked up through Find100 with
                        // the build number as the key, while workstations go through Find60 with
                        // "100" and the build.
                        if (ver.Equals("100"))
                        {
                            if (sdSystem.PlatformType ==
                                OsPlatformType.Server.ToString())
                            {
                                ver = $"{vs.Build}";
                                sdSysID = SdSystemIdentify.Find100(ver,
                                    SdConvert.GetEnumItem<OsPlatformType>(sdSystem.PlatformType));
                            }
                            else
                            {
                                sdSysID = SdSystemIdentify.Find60(ver,
                                    SdConvert.GetEnumItem<OsPlatformType>(sdSystem.PlatformType),
                                    vs.Build);
                            }
                        }
                        else
                        {
                            sdSysID = SdSystemIdentify.Find60(ver,
                                SdConvert.GetEnumItem<OsPlatformType>(sdSystem.PlatformType),
                                vs.Build);
                        }
                        if (sdSysID != null)
                        {
                            strOS.Append(sdSysID.Name);
                            osType = sdSysID.OsType;
                        }
                        else
                        {
                            // A version missing from the tables still produces a name that carries
                            // the raw numbers, with osType left as Unknown.
                            var unknown =
                                $"Unknown OS: Build: {vs.Build}, Major: {vs.Major}, Minor: {vs.Minor}, ";
                            strOS.Append(unknown);
                            osType = OsType.Unknown;
                        }
                        break;
                }
            }
            // The prefix is inserted after the branches, so every path, including an empty Win9x
            // part or a platform that is neither family, starts with "Windows ".
            strOS.Insert(0, "Windows ");
            strOS.AppendFormat(" {0}",
                sdSystemEdition.GetEditionString());
            if (osVersion.ServicePack != "")
            {
                strOS.AppendFormat(" {0}", osVersion.ServicePack);
            }
            // Appends the numeric value of the OsArchitecture enum, so the text depends on how
            // that enum is numbered.
            strOS.AppendFormat(" {0}-bit", ((int)GetOsArchitecture()).ToString());
            // Collapses the doubled word produced when the version part and the edition string
            // both contribute Professional.
            strOS.Replace("Professional Professional", "Professional");
            return strOS.ToString();
        }

        private string OsNameWin95(Version vs, out OsType osType)
        {
            // The Win9x family is told apart by minor version only: 0 is 95, 10 is 98 or 98SE, and
            // 90 is Me. Any other minor gives an empty part and Unknown.
            osType = OsType.Unknown;
            switch (vs.Minor)
            {
                case 0:
                    osType = OsType.Win95;
                    return "95";
                case 10:
                    if (vs.Revision.ToString() == "2222A")
                    {
                        osType = OsType.Win98SE;
                        return "98SE";
                    }
                    osType = OsType.Win98;
                    return "98";
                case 90:
                    osType = OsType.WinMe;
                    return "Me";
                default:
                    return string.Empty;
            }
        }

        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        private string OsNameVer5(Version vs, out OsType osType)
        {
            // The size field must be set before GetVersionEx, which uses it to tell which
            // structure layout it was given. The call is made for every minor, but its result is
            // only consulted for minor 2.
            var osVersion = new OSVERSIONINFOEX
            {
                dwOSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEX))
            };
            var isVersion = GetVersionEx(ref osVersion);
            osType = OsType.Unknown;
            if (vs.Minor == 0)
            {
                osType = OsType.NT2000;
                return "2000";
            }
            if (vs.Minor == 1)
            {
                osType = OsType.WinXP;
                return "XP";
            }
            if (vs.Minor == 2)
            {
                const int SM_SERVERR2 = 89;
                // A zero metric for SM_SERVERR2 means 2003 without R2. Otherwise, product type 1
                // from a successful GetVersionEx gives XP Professional, and everything else is
                // 2003 R2.
                var sysMetric = GetSystemMetrics(SM_SERVERR2);
                if (sysMetric == 0)
                {
                    osType = OsType.Win2003;
                    return "2003";
                }
                if (isVersion)
                {
                    if (osVersion.wProductType == 1)
                    {
                        osType = OsType.WinXP;
                        return "XP Professional";
                    }
                }
                osType = OsType.Win2003R2;
                return "2003 R2";
            }
            // Any other minor version returns an empty part with Unknown.
            return string.Empty;
        }

        internal static OsArchitecture GetOsArchitecture()
        {
            // Reads the machine-level PROCESSOR_ARCHITECTURE. Any value whose first three
            // characters are not x86 (compared case-insensitively) counts as 64-bit: "AMD64" gives
            // Win64 and "x86" gives Win32. A missing variable or a read error falls back to Win32.
            string envVar = null;
            try
            {
                envVar = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE", EnvironmentVariableTarget.Machine);
            }
            catch (Exception)
            { }
            if (!string.IsNullOrEmpty(envVar) && string.Compare(envVar, 0, "x86", 0, 3, true) != 0)
            {
                return OsArchitecture.Win64;
            }
            return OsArchitecture.Win32;
        }

        private OsPlatformType GetOsPlatformType(SdSystemEdition sdSystemEdition)
        {
            var ret = sdSystemEdition.GetIsServer();
            if (!ret)
            {
                return OsPlatformType.Workstation;
            }
            return OsPlatformType.Server;
        }

        /// <summary>
        /// Get Wmi Computer System Model.
        /// </summary>
        /// <returns>Computer Model.</returns>
        private string GetWmiComputerSystemModel(Message message)
        {
            // Returns the Model of the first Win32_ComputerSystem instance that has one.
            // Cancellation is rethrown, and any other failure or an empty result yields an empty
            // string.
            const string szComputerSystemContext = "root\\CIMV2";
            const string szQuerySystemDescription = "SELECT Model FROM " +
                                                    "Win32_ComputerSystem";
            try
            {
                using (var compSysModel = new ManagementObjectSearcher(szComputerSystemContext,
                    szQuerySystemDescription))
                {
                    message.CheckCancellation();
                    foreach (ManagementObject mgtItem in compSysModel.Get())
                    {
                        message.CheckCancellation();
                        if (mgtItem["Model"] != null)
                        {
                            return mgtItem["Model"].ToString();
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception)
            {
                //Exception caught. Ignored, as it is not an important info.
            }
            return string.Empty;
        }

        /// <summary>
        /// Get BIOS Version Details.
        /// </summary>
        private void GetBIOSVersionDetails(Message message)
        {
            var objectName = new ObjectName();
            SaveBiosVersion(objectName, message);
        }

        //Get bios version to CollectdData System.BIOS Id. Eg, Id=E7473IMS.548
        private string SaveBiosVersion(ObjectName objectName, Message message)
        {
            const string szSmBiosContext = "root\\CIMV2";
            const string szQuerySystemDescription = "SELECT SMBIOSMajorVersion," +
                                                    "SMBIOSMinorVersion, SMBIOSBIOSVersion, " +
                                                    "InstallDate, ReleaseDate, " +
                                                    "SystemBiosMajorVersion, SystemBiosMinorVersion, Manufacturer FROM Win32_BIOS";
            try
            {
                string biosManufacturer = string.Empty;
                // Split keeps only the first dotted segment, so smBios is "SMBIOS" and idBios is
                // "BIOS". The variable names below are built from these, for example
                // "SMBIOS.Version.Major" or "BIOS.ReleaseDate".
                string smBios = constSMBIOSVersion.Split('.')[0];
                string idBios = constBIOSVersionDate.Split('.')[0];
                using (var osDetails =
                    new ManagementObjectSearcher(szSmBiosContext, szQuerySystemDescription))
                {
                    message.CheckCancellation();
                    using (ManagementObjectCollection objectColl = osDetails.Get())
                    {
                        message.CheckCancellation();
                        // Every instance is processed. With several instances, each enqueues its
                        // own values, and the manufacturer of the last one that has a manufacturer
                        // is returned.
                        foreach (ManagementObject sysInfo in objectColl)
                        {
                            message.CheckCancellation();
                            // Each property is enqueued only when WMI reports a value, so an
                            // absent field leaves no variable at all.
                            if (sysInfo["SMBIOSMajorVersion"] != null)
                            {
                                EnqueueBiosWinVar(smBios + ".Version", "Major", sysInfo["SMBIOSMajorVersion"].ToString(), "int");
                            }

                            if (sysInfo["SMBIOSMinorVersion"] != null)
                            {
                                EnqueueBiosWinVar(smBios + ".Version", "Minor", sysInfo["SMBIOSMinorVersion"].ToString(), "int");
                            }

                            if (sysInfo["SMBIOSBIOSVersion"] != null)
                            {
                                EnqueueBiosWinVar(smBios, "Version", sysInfo["SMBIOSBIOSVersion"].ToString(), "string");
                            }

                            if (sysInfo["InstallDate"] != null)
                            {
                                // Dates are stored twice: the raw WMI text typed as DateTime, and
                                // a short date string from ShortDateConversion.
                                var biosDate = sysInfo["InstallDate"].ToString();
                                EnqueueBiosWinVar(idBios, "InstallDate", biosDate, "DateTime");
                                EnqueueBiosWinVar(idBios, "InstallDateStr", ShortDateConversion(biosDate), "string");
                            }

                            if (sysInfo["ReleaseDate"] != null)
                            {
                                var biosDate = sysInfo["ReleaseDate"].ToString();
                                EnqueueBiosWinVar(idBios, "ReleaseDate", biosDate, "DateTime");
                                EnqueueBiosWinVar(idBios, "ReleaseDateStr", ShortDateConversion(biosDate), "string");
                            }

                            if (sysInfo["SystemBiosMajorVersion"] != null)
                            {
                                EnqueueBiosWinVar(idBios + ".Version", "Major", sysInfo["SystemBiosMajorVersion"].ToString(), "byte");
                            }

                            if (sysInfo["SystemBiosMinorVersion"] != null)
                            {
                                EnqueueBiosWinVar(idBios + ".Version", "Minor", sysInfo["SystemBiosMinorVersion"].ToString(), "byte");
                            }

                            if (sysInfo["Manufacturer"] != null)
                            {
                                EnqueueBiosWinVar(idBios, "Manufacturer", sysInfo["Manufacturer"].ToString(), "string");
                                biosManufacturer = sysInfo["Manufacturer"].ToString();
                            }
                        }
                    }
                }
                return biosManufacturer;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Non-cancellation errors are logged and swallowed here, so the method returns an
                // empty manufacturer instead of failing OnExecute.
                ex.LogDatabase(this, objectName);
                // Catch unanticipated exceptions, log PSS_Security_DiagLog
            }
            return string.Empty;
        }

        private string ShortDateConversion(string str)
        {
            // Only the first eight characters, read as yyyyMMdd, are converted. Shorter input is
            // returned unchanged, and an unparsable prefix is returned as is, so "abcdefgh12"
            // gives "abcdefgh". The short date format follows the current culture.
            if (str.Length < 8)
            {
                return str;
            }

            var date = str.Substring(0, 8);
            if (!DateTime.TryParseExact(date, "yyyyMMdd", null,
                DateTimeStyles.None, out DateTime result))
            {
                return date;
            }

            return result.ToShortDateString();
        }

        private void EnqueueBiosWinVar(string id, string name, string value, string valueType)
        {
            // Id and Name both use id + "." + name, so "BIOS" with "Manufacturer" gives
            // "BIOS.Manufacturer". Every BIOS variable shares the GroupType built from "BIOS" and
            // records this command's NameSpace as its Source.
            var sdVar = new SdVarCache
            {
                Id = SdVar.CreateId(ProductName.ProductShortName.DalreLin, id + "." + name),
                ProductShortNameStr = ProductName.ProductShortName.DalreLin.ToString(),
                Name = id + "." + name,
                Value = value,
                ValueType = valueType,
                GroupType = SdVar.CreateId(ProductName.ProductShortName.DalreLin, "BIOS"),
                Source = NameSpace
            };
            Enqueue(sdVar);
        }

        /// <summary>
        /// Get Test Signed Drivers.
        /// </summary>
        private string GetTestSignedDrivers()
        {
            // This is a two-step read of the boot configuration in the registry. An element under
            // a fixed object holds the identifier of another object, whose element is then read as
            // bytes. An empty entry or missing bytes give Disabled, a zero first byte gives
            // Disabled, a nonzero first byte gives Enabled, and any exception gives Unknown.
            const string REG_BCD_OBJECTS_KEY = @"HKEY_LOCAL_MACHINE\BCD00000000\Objects\";
            const string REG_VALUE = "Element";
            try
            {
                var defaultEntry = Microsoft.Win32.Registry.GetValue(
                    REG_BCD_OBJECTS_KEY + @"{9dea862c-5cdd-4e70-acc1-f32b344d4795}\Elements\23000003",
                    REG_VALUE, string.Empty).ToString();
                if (defaultEntry.IsNullOrEmpty())
                {
                    return NotCollectedValue.Disabled.ToString();
                }
                var testSigning = Microsoft.Win32.Registry.GetValue(
                    REG_BCD_OBJECTS_KEY + defaultEntry + @"\Elements\16000049",
                    REG_VALUE, null) as byte[];
                if (testSigning == null)
                {
                    return NotCollectedValue.Disabled.ToString();
                }
                return testSigning[0] == 0
                    ? NotCollectedValue.Disabled.ToString()
                    : NotCollectedValue.Enabled.ToString();
            }
            catch
            {
                return NotCollectedValue.Unknown.ToString();
            }
        }

        /// <summary>
        /// Get Secure Boot.
        /// </summary>
        private string GetSecureBoot()
        {
            const string REG_SECUREBOOT_KEY =
                @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\SecureBoot\State";
            const string REG_VALUE_ENABLED = "UEFISecureBootEnabled";
            try
            {
                // Value text "0" or empty means Disabled, and any other text, such as "1" from a
                // DWORD of 1, means Enabled. Any exception becomes Unknown.
                var secureBootVal = Microsoft.Win32.Registry.GetValue(REG_SECUREBOOT_KEY, REG_VALUE_ENABLED, string.Empty).ToString();
                if (secureBootVal.IsNullOrEmpty())
                {
                    return NotCollectedValue.Disabled.ToString();
                }
                return secureBootVal == "0"
                    ? NotCollectedValue.Disabled.ToString()
                    : NotCollectedValue.Enabled.ToString();
            }
            catch
            {
                return NotCollectedValue.Unknown.ToString();
            }
        }

        /// <summary>
        /// Get Local Time Accuracy.
        /// </summary>
        private (double, DateTime) GetLocalTimeAccuracy(Message message)
        {
            // Each source yields an offset equal to Internet time minus local UTC time, so a
            // positive value means the local clock is behind. The invalid flags start true and
            // clear only when a timestamp was read.
            var entTime = TimeSpan.Zero;
            var entInternetClock = DateTime.MinValue;
            var isEntCedInvalid = true;

            var wwwTime = TimeSpan.Zero;
            var wwwInternetClock = DateTime.MinValue;
            var isWwwInvalid = true;

            try
            {
                var objService = new EnttTelemetry(Diag.Telemetry.Properties.Current.Product, 
                    Diag.Telemetry.Properties.Current.Version, "");
                // A failure of this first source lands in the outer catch and returns the sentinel
                // without trying the second source; the web request has its own catch, so only it
                // can fail on its own.
                var entResponseTimestamp = objService.GetResponseTimestampUTC();
                isEntCedInvalid = entResponseTimestamp.IsNullOrEmpty();
                message.CheckCancellation();
                if (!isEntCedInvalid)
                {
                    entInternetClock = DateTime
                        .Parse(entResponseTimestamp).ToUniversalTime();
                    entTime = entInternetClock - DateTime.UtcNow;
                }
                try
                {
                    SdWebRequest webClient = SdWebRequest.Create("http://www.time-reference.example");
                    // Redirects are not followed, so the Date header comes from the first
                    // response.
                    webClient.AllowAutoRedirect = false;
                    using (webClient)
                    {
                        var wwwResponseTimestamp = webClient.GetResponse().GetResponseHeader("Date");
                        isWwwInvalid = wwwResponseTimestamp.IsNullOrEmpty();
                        if (!isWwwInvalid)
                        {
                            wwwInternetClock = DateTime
                                .Parse(wwwResponseTimestamp).ToUniversalTime();
                            wwwTime = wwwInternetClock - DateTime.UtcNow;
                        }
                    }
                }
                catch (Exception ex)
                {
                    ex.LogDatabase(this, new ObjectName());
                    isWwwInvalid = true;
                }

                // If both sources are missing, the result is the sentinel (double.MaxValue,
                // DateTime.MinValue). If only one is missing, the other is returned and an error
                // is logged.
                if (isEntCedInvalid && isWwwInvalid)
                {
                    Enqueue(SdCmdLogCreate.Create(this, new ObjectName(),
                        SdCmdLog.Enums.LogType.Error,
                        "Unable to get any Internet clock values"));
                    return (double.MaxValue, DateTime.MinValue);
                }
                if (isEntCedInvalid || isWwwInvalid)
                {
                    Enqueue(SdCmdLogCreate.Create(this, new ObjectName(),
                        SdCmdLog.Enums.LogType.Error,
                        $"Unable to get an Internet clock isEntCedInvalid: {isEntCedInvalid}, isWwwInvalid: {isWwwInvalid}"));
                    return isEntCedInvalid ? (wwwTime.TotalSeconds, wwwInternetClock) :
                        (entTime.TotalSeconds, entInternetClock);
                }

                // With both sources present they are cross-checked. For example, entTime +3 s and
                // wwwTime -70 s differ by 73 s, which is above 60, so a disagreement is logged;
                // the smaller absolute offset then wins, returning (3, entInternetClock).
                const int OUT_OF_SYNC_SECONDS = 60;

                var deltaSeconds = Math.Abs((entTime - wwwTime).TotalSeconds);
                if (deltaSeconds > OUT_OF_SYNC_SECONDS)
                {
                    Enqueue(SdCmdLogCreate.Create(this, new ObjectName(),
                        SdCmdLog.Enums.LogType.Error,
                        "Internet clocks do not agree"));
                }

                return Math.Abs(entTime.TotalSeconds) < Math.Abs(wwwTime.TotalSeconds) ?
                    (entTime.TotalSeconds, entInternetClock) : (wwwTime.TotalSeconds, wwwInternetClock);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                e.LogDatabase(this, new ObjectName());
                return (double.MaxValue, DateTime.MinValue);
            }
        }

        private string GetTimeZone()
        {
            try
            {
                // Chooses the daylight or standard name according to whether the current local
                // time falls in daylight saving; errors are logged and give an empty string.
                TimeZone timeZone = TimeZone.CurrentTimeZone;
                if (timeZone.IsDaylightSavingTime(DateTime.Now))
                {
                    return timeZone.DaylightName;
                }
                else
                {
                    return timeZone.StandardName;
                }
            }
            catch (Exception e)
            {
                e.LogDatabase(this, new ObjectName());
                return string.Empty;
            }
        }
        #endregion Methods

        #region Imports (2)

        /// <summary>
        /// Imported by ordinal rather than by name, and called only through IsWindowsServer.
        /// </summary>
        [DllImport("shlwapi.dll", EntryPoint = "#437", SetLastError = true)]

        private static extern bool IsOS(int os);

        /// <summary>
        /// Used by OsNameVer5 to read SM_SERVERR2.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        private static extern int GetSystemMetrics(int nIndex);

        #endregion Imports

        #region Structs (1)

        /// <summary>
        /// Sequential layout, so field order and sizes must match the native structure that
        /// GetVersionEx fills; in this file only wProductType is read, in OsNameVer5.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct OSVERSIONINFOEX
        {
            public int dwOSVersionInfoSize;
            public int dwMajorVersion;
            public int dwMinorVersion;
            public int dwBuildNumber;
            public int dwPlatformId;

            /// <summary>
            /// A fixed inline buffer of 128 characters, as the native layout requires.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szCSDVersion;

            public short wServicePackMajor;
            public short wServicePackMinor;
            public short wSuiteMask;
            public byte wProductType;
            public byte wReserved;
        }

        #endregion Structs

        #region Methods

        /// <summary>
        /// Takes the structure by ref so the native call can fill it. It returns false on failure,
        /// in which case OsNameVer5 skips the product type check.
        /// </summary>
        [DllImport("kernel32.dll")]
        internal static extern bool GetVersionEx(ref OSVERSIONINFOEX osVersionInfo);
        #endregion
    }

    class OsSystemLicense
    {
        internal static Status SetLicenseStatus(WinSystemCache winSystem,
            OsSystem osSystem,
            Message message)
        {
            try
            {
                // Scans the licensing products for the fixed ApplicationID. A flag turns true as
                // soon as any row reports GenuineStatus "0" or LicenseStatus "1". Flags still
                // unset after the scan become false, so no matching row gives "No" for both.
                var sls = new SoftwareLicensingStatus();
                //Use SoftwareLicensingProduct with GUID from <https://technet.microsoft.com/en-us/library/bb799378.aspx>
                using (var searcher = new ManagementObjectSearcher("SELECT * FROM " +
                    "SoftwareLicensingProduct where ApplicationID = " +
                    "'55c92734-d682-4d71-983e-d6ec3f16059f'"))
                {
                    message.CheckCancellation();
                    foreach (ManagementObject service in searcher.Get())
                    {
                        message.CheckCancellation();
                        if (!sls.GenuineStatus.HasValue &&
                            service.GetPropertyValue("GenuineStatus")
                                .ToString() == "0")
                        {
                            sls.GenuineStatus = true;
                        }

                        if (!sls.LicenseStatus.HasValue &&
                            service.GetPropertyValue("LicenseStatus")
                                .ToString() == "1")
                        {
                            sls.LicenseStatus = true;
                        }

                        // HasValues needs both flags set, and they are only ever set to true, so
                        // the loop stops once both conditions have been seen.
                        if (sls.HasValues)
                        {
                            break;
                        }
                    }
                }

                sls.GenuineStatus = sls.GenuineStatus ?? false;
                sls.LicenseStatus = sls.LicenseStatus ?? false;

                winSystem.Licensed = sls.LicenseStatus == true ? "Yes" : "No";
                winSystem.Genuine = sls.GenuineStatus == true ? "Yes" : "No";

                return Status.Ok;
            }
            catch (OperationCanceledException)
            {
                // Cancellation becomes Status.Canceled rather than an exception, and OnExecute
                // turns that into CmdResult.Canceled.
                return Status.Canceled;
            }
            catch (Exception e)
            {
                // On error the fields keep whatever the caller set, which OnExecute makes Unknown.
                e.LogDatabase(osSystem, new ObjectName());
                return Status.Error;
            }
        }

        /// <summary>
        /// Nullable flags distinguish a condition not yet seen from one seen during the scan.
        /// </summary>
        private class SoftwareLicensingStatus
        {
            public bool? GenuineStatus { get; set; }
            public bool? LicenseStatus { get; set; }

            public bool HasValues => GenuineStatus.HasValue && LicenseStatus.HasValue;
        }
    }
}
