/*
 * Works out the Windows edition name, a numeric edition id and whether the machine is a server,
 * and caches all three in static fields shared by every instance. Each public getter first calls
 * SetOsProductEdition, which does work only while _IsServer is null. It fills an OSVERSIONINFOEX
 * through GetVersionEx, checks the suite mask for Small Business Server, then dispatches on the
 * major version from Environment.OSVersion to one of three helpers. The helpers return the edition
 * text and overwrite _IsServer as a side effect; on versions 6 and 10 the id comes from
 * GetProductInfo. Constructing a new instance clears the cache, so the next getter recomputes.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Vanara.PInvoke;
using Microsoft.Win32;

namespace Diag.Collect.Win.Api
{
    //https://msdn.microsoft.com/en-us/library/windows/desktop/ms724833(v=vs.85).aspx wSuiteMask
    internal class SdSystemEdition
    {
        /// <summary>
        /// Product type codes matched against wProductType: the version 4, 5 and 6+ paths test for
        /// VER_NT_WORKSTATION, and only the version 5 path also tests VER_NT_SERVER.
        /// </summary>
        internal const int VER_NT_WORKSTATION = 1;
        internal const int VER_NT_DOMAIN_CONTROLLER = 2;
        internal const int VER_NT_SERVER = 3;

        /// <summary>
        /// Suite flags are single bits tested in wSuiteMask with (mask &amp; flag) == flag, so
        /// several can be set at once; a mask of 33 holds both 1 and 32 and is read as Small
        /// Business Server.
        /// </summary>
        internal const int VER_SUITE_SMALLBUSINESS = 1;
        internal const int VER_SUITE_SMALLBUSINESS_RESTRICTED = 32;
        internal const int VER_SUITE_ENTERPRISE = 2;
        internal const int VER_SUITE_TERMINAL = 16;
        internal const int VER_SUITE_DATACENTER = 128;
        internal const int VER_SUITE_SINGLEUSERTS = 256;
        internal const int VER_SUITE_PERSONAL = 512;
        internal const int VER_SUITE_BLADE = 1024;
        internal const int VER_SUITE_MULTIUSERTS = 131072;

        //https://msdn.microsoft.com/en-us/library/windows/desktop/ms724358(v=vs.85).aspx
        [DllImport("kernel32.dll")]
        private static extern bool GetVersionEx(ref OsSystem.OSVERSIONINFOEX osVersionInfo);
        /// <summary>
        /// Given the major and minor version, with service pack passed as 0 and 0 by
        /// OsProductEdition6, this writes a numeric product type that becomes _EditionId.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern bool GetProductInfo(int dwOSMajorVersion, int dwOSMinorVersion, int dwSpMajorVersion, int dwSpMinorVersion, out int pdwReturnedProductType);


        /// <summary>
        /// Cache shared by all instances because the fields are static; _IsServer doubles as the
        /// computed flag, with null meaning nothing has been worked out yet.
        /// </summary>
        private static bool? _IsServer;
        /// <summary>
        /// Stays 0 after construction unless the SBS suite check sets 9 or GetProductInfo fills it
        /// on versions 6 and 10; the version 4 and 5 paths never change it.
        /// </summary>
        private static int _EditionId;
        /// <summary>
        /// Not reset by the constructor, but every branch of SetOsProductEdition assigns it, so a
        /// recompute always replaces it.
        /// </summary>
        private static string _Edition;

        /// <summary>
        /// Clearing _IsServer forces the next getter to query the OS again, and because the fields
        /// are static this also discards results obtained through any other instance.
        /// </summary>
        internal SdSystemEdition()
        {
            _IsServer = null;
            _EditionId = 0;
        }

        /// <summary>
        /// Get the editionId for ProductPolicy
        /// </summary>
        public int GetEditionId()
        {
            // For example, when GetProductInfo reports 48 this returns 48, while GetEditionString
            // gives Professional and GetIsServer gives false.
            SetOsProductEdition();
            return _EditionId;
        }

        public bool GetIsServer()
        {
            SetOsProductEdition();
            // Value cannot throw here: SetOsProductEdition sets _IsServer to true before anything
            // else, so it is non-null on return.
            return _IsServer.Value;
        }

        public string GetEditionString()
        {
            SetOsProductEdition();
            // Empty when GetVersionEx fails, the major version is not 4, 5, 6 or 10, or the
            // product id on 6 and 10 is not listed.
            return _Edition;
        }

        /// <summary>
        /// Demands unmanaged-code permission from callers through code access security, because the
        /// method calls native functions.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        private void SetOsProductEdition()
        {
            // Don't do this more than once.
            if (_IsServer != null)
            {
                // Returns the earlier result, so the three getters together cost one OS query
                // until a new instance resets the cache.
                return;
            }

            // Defaults to server; this value survives when GetVersionEx fails, when the SBS check
            // matches and when the major version falls to the default case.
            _IsServer = true;

            OsSystem.OSVERSIONINFOEX osVersionInfo = new OsSystem.OSVERSIONINFOEX();
            // The major version used for dispatch, and the minor version handed to the helpers,
            // come from Environment.OSVersion rather than from the structure filled below.
            System.OperatingSystem osInfo = Environment.OSVersion;

            // GetVersionEx reads this size field to tell which structure layout the caller passed,
            // so it has to be set before the call.
            osVersionInfo.dwOSVersionInfoSize = Marshal.SizeOf(typeof(OsSystem.OSVERSIONINFOEX));

            if (GetVersionEx(ref osVersionInfo))
            {
                // This is checking for suites mostly specific to Small Business Server.

                // IF Small business and restricted, then SBS premium
                if ((osVersionInfo.wSuiteMask & VER_SUITE_SMALLBUSINESS) == VER_SUITE_SMALLBUSINESS &&
                    (osVersionInfo.wSuiteMask & VER_SUITE_SMALLBUSINESS_RESTRICTED) == VER_SUITE_SMALLBUSINESS_RESTRICTED)
                {
                    // The SBS test runs before version dispatch, so a matching suite mask wins on
                    // any version and GetProductInfo is then not called.
                    _EditionId = 9;    // PRODUCT_SMALLBUSINESS_SERVER
                    _Edition = "Small Business Server";
                }
                else
                    switch (osInfo.Version.Major)
                    {
                        case 4:
                            _Edition = OsProductEdition4(osVersionInfo);
                            break;
                        case 5:
                            _Edition = OsProductEdition5(osInfo, osVersionInfo);
                            break;
                        case 6:
                        // Major 10 takes the same path as 6 and relies on GetProductInfo for the
                        // edition.
                        case 10:    // add for win10+
                            _Edition = OsProductEdition6(osInfo, osVersionInfo);
                            break;
                        default:
                            _Edition = "";
                            break;
                    }
            }
            else
            {
                _Edition = "";
            }
        }

        /// <summary>
        /// Only workstation is told apart here; every other product type is reported as Server.
        /// </summary>
        private string OsProductEdition4(OsSystem.OSVERSIONINFOEX osVersionInfo)
        {
            if (osVersionInfo.wProductType == VER_NT_WORKSTATION)
            {
                _IsServer = false;
                return "Workstation";
            }
            _IsServer = true;
            return "Server";
        }
        private string OsProductEdition5(OperatingSystem osInfo, OsSystem.OSVERSIONINFOEX osVersionInfo)
        {
            // Product type 1 is a client, 3 with minor 0 a 2000 member server; any other value,
            // such as a domain controller or a 2003 member server, falls to the final branch.
            if (osVersionInfo.wProductType == VER_NT_WORKSTATION)
            {
                _IsServer = false;
                // The personal suite bit marks the home client; without it any workstation reports
                // Professional.
                if ((osVersionInfo.wSuiteMask & VER_SUITE_PERSONAL) == VER_SUITE_PERSONAL)
                    return "Home Edition";
                return "Professional";
            }
            else if (osVersionInfo.wProductType == VER_NT_SERVER && osInfo.Version.Minor == 0)
            {
                _IsServer = true;

                // Minor 0 is the 2000 family; other minors on a member server go to the
                // final branch.
                if ((osVersionInfo.wSuiteMask & VER_SUITE_DATACENTER) == VER_SUITE_DATACENTER)
                    return "Datacenter Server";
                if ((osVersionInfo.wSuiteMask & VER_SUITE_ENTERPRISE) == VER_SUITE_ENTERPRISE)
                    return "Advanced Server";
                return "Server";
            }
            else  // Server 2003 and R2
            {
                _IsServer = true;

                // Checks run in order and the first set bit wins: a mask of 130 (128 | 2) gives
                // Datacenter Edition, not Enterprise Edition.
                if ((osVersionInfo.wSuiteMask & VER_SUITE_DATACENTER) == VER_SUITE_DATACENTER)
                    return "Datacenter Edition";
                if ((osVersionInfo.wSuiteMask & VER_SUITE_ENTERPRISE) == VER_SUITE_ENTERPRISE)
                    return "Enterprise Edition";
                // The blade bit maps to Web Edition and the multi-user terminal bit to
                // multi-session; with none of the tested bits set the result is Standard Edition.
                if ((osVersionInfo.wSuiteMask & VER_SUITE_BLADE) == VER_SUITE_BLADE)
                    return "Web Edition";
                if ((osVersionInfo.wSuiteMask & VER_SUITE_MULTIUSERTS) == VER_SUITE_MULTIUSERTS)
                    return "multi-session";
                return "Standard Edition";
            }
        }
        /// <summary>
        /// Starts from server and lets each client edition clear the flag through IsWS, so
        /// server-only ids such as 7 leave _IsServer true. The out argument writes the product id
        /// straight into the static _EditionId.
        /// </summary>
        private string OsProductEdition6(OperatingSystem osInfo, OsSystem.OSVERSIONINFOEX osVersionInfo)
        {
            _IsServer = true;

            bool returnVal = GetProductInfo(osInfo.Version.Major, osInfo.Version.Minor, 0, 0, out _EditionId);

            //https://msdn.microsoft.com/en-us/library/windows/desktop/ms724358(v=vs.85).aspx returned
            switch ((uint)_EditionId)
            {
                // The switch is on the id cast to uint so that the 0xABCDABCD label, a constant
                // beyond the int range, can be a case of it; id 0 gives Unknown Edition and keeps
                // the server default.
                case 0:
                    return "Unknown Edition";
                case 1:
                    return IsWS("Ultimate");
                case 2:
                    return IsWS("Home Basic");
                case 3:
                    return IsWS("Home Premium");
                case 4:
                    return IsWS("Enterprise");
                case 5:
                    return IsWS("Home Basic N");
                case 6:
                    return IsWS("Business");
                case 7:
                    return "Server Standard Full Installation";
                case 8:
                    return "Server Datacenter Full Installation";
                case 9:
                    return "Small Business Server";
                case 10:
                    return "Server Enterprise Full Installation";
                case 11:
                    return IsWS("Starter");
                case 12:
                    return "Server Datacenter Core Installation";
                case 13:
                    return "Server Standard Core Installation";
                case 14:
                    return "Server Enterprise Core Installation";
                case 16:
                    return IsWS("Business N");
                case 17:
                    return "Web Server Full Installation";
                case 18:
                    return IsWS("HPC Edition");
                case 19:
                    return "Storage Server 2008 R2 Essentials";
                case 20:
                    return "Storage Server Express";
                case 21:
                    return "Storage Server Standard";
                case 22:
                    return "Storage Server Workgroup";
                case 23:
                    return "Storage Server Enterprise";
                case 24:
                    return "Server 2008 for Windows Essential Server Solutions";
                case 25:
                    return "Small Business Server Premium";
                case 26:
                    return IsWS("Home Premium N");
                case 27:
                    return IsWS("Enterprise N");
                case 28:
                    return IsWS("Ultimate N");
                case 29:
                    return "Web Server Core Installation";
                case 30:
                    return "Essential Business Server Management Server";
                case 31:
                    return "Essential Business Server Security Server";
                case 32:
                    return "Essential Business Server Messaging Server";
                case 33:
                    return "Server Foundation";
                case 34:
                    return "Home Server 2011";
                case 35:
                    return "Server 2008 without Hyper-V for Windows Essential Server Solutions";
                case 36:
                    return "Server Standard without Hyper-V Full Installation";
                case 37:
                    return "Server Datacenter without Hyper-V Full Installation";
                case 38:
                    return "Server Enterprise without Hyper-V Full Installation";
                case 39:
                    return "Server Datacenter without Hyper-V Core Installation";
                case 40:
                    return "Server Standard without Hyper-V Core Installation";
                case 41:
                    return "Server Enterprise without Hyper-V Core Installation";
                case 42:
                    return "Hyper-V Server";
                case 43:
                    return "Storage Server Express (core installation)";
                case 44:
                    return "Storage Server Standard (core installation)";
                case 45:
                    return "Storage Server Workgroup (core installation)";
                case 46:
                    return "Storage Server Enterprise (core installation)";
                case 47:
                    return IsWS("Starter N");
                case 48:
                    return IsWS("Professional");
                case 49:
                    return IsWS("Professional N");
                case 50:
                    return "Small Business Server 2011 Essentials";
                case 51:
                    return "Server For SB Solutions";
                case 52:
                    return "Server Solutions Premium";
                case 53:
                    return "Server Solutions Premium (core installation)";
                case 54:
                    return "Server For SB Solutions EM";
                case 55:
                    return "Server For SB Solutions EM";
                case 56:
                    return "MultiPoint Server";
                case 59:
                    return "Essential Server Solution Management";
                case 60:
                    return "Essential Server Solution Additional";
                case 61:
                    return "Essential Server Solution Management SVC";
                case 62:
                    return "Essential Server Solution Additional SVC";
                case 63:
                    return "Small Business Server Premium (core installation)";
                case 64:
                    return "Server Hyper Core V";
                case 66:
                    // These ids all give the same text but still mark the machine as a
                    // workstation.
                    return IsWS("Not supported");
                case 67:
                    return IsWS("Not supported");
                case 68:
                    return IsWS("Not supported");
                case 69:
                    return IsWS("Not supported");
                case 70:
                    return IsWS("Enterprise E");
                case 71:
                    return IsWS("Not supported");
                case 72:
                    return IsWS("Enterprise Evaluation");
                case 74:
                    return IsWS("Consumer Preview");
                case 76:
                    return "MultiPoint Server Standard (full installation)";
                case 77:
                    return "MultiPoint Server Premium (full installation)";
                case 79:
                    return "Server Standard (evaluation installation)";
                case 80:
                    return "Server Datacenter (evaluation installation)";
                case 84:
                    return IsWS("Enterprise N Evaluation");
                case 95:
                    return "Storage Server Workgroup (evaluation installation)";
                case 96:
                    return "Storage Server Standard (evaluation installation)";
                case 98:
                    return IsWS("N");
                case 99:
                    return IsWS("China");
                case 100:
                    return IsWS("Single Language");
                case 101:
                    return IsWS("Home");
                case 103:
                    return IsWS("Professional with Media Center");
                case 104:
                    return IsWS("Mobile");
                case 119:
                    return IsWS("Team");
                case 121:
                    return IsWS("Education");
                case 122:
                    return IsWS("Education N");
                case 123:
                    return IsWS("IoT Core");
                case 125:
                    return IsWS("Enterprise 2015 LTSB");
                case 126:
                    return IsWS("Enterprise 2015 LTSB N");
                case 129:
                    return IsWS("Enterprise 2015 LTSB Evaluation");
                case 130:
                    return IsWS("Enterprise 2015 LTSB N Evaluation");
                case 131:
                    return IsWS("IoT Core Commercial");
                case 133:
                    return IsWS("Mobile Enterprise");
                case 145:
                    return "Server Datacenter (evaluation installation)";
                case 146:
                    return "Server Standard, Semi-Annual Channel (core installation)";
                case 161:
                    return IsWS("Pro for Workstations");
                case 162:
                    return IsWS("Pro for Workstations N");
                case 164:
                    return IsWS("Pro Education");
                case 175:
                    return IsWS("Enterprise for Virtual Desktops");
                case 188:
                    return IsWS("IoT Enterprise");
                case 191:
                    return IsWS("IoT Enterprise LTSC");
                // Returns Unlicensed and, like every server-style case, leaves _IsServer true.
                case 0xABCDABCD:
                    return "Unlicensed";
                default:
                    // Unlisted ids return an empty edition, and only then does wProductType decide
                    // the flag: 1 means workstation, any other value keeps server. An id of 200 on
                    // a client gives empty text and false.
                    if (osVersionInfo.wProductType == VER_NT_WORKSTATION)
                        _IsServer = false;
                    return "";
            }
        }

        /// <summary>
        /// Helper for client editions: clears the server flag and passes the text through, so each
        /// case can return its result directly.
        /// </summary>
        private string IsWS(string edition)
        {
            _IsServer = false;
            return edition;
        }
    }  // class SdSystemEdition
}
