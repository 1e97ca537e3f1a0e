/*
 * Enumerations that describe an operating system and its edition, architecture and platform role,
 * plus an application type.
 */
namespace Diag.Collect.Os
{
    public enum OsType
    {
        Unknown = 0,

        /// <summary>
        /// Windows members are numbered implicitly from 1, so Win2019 is 27, and inserting a member
        /// shifts every later Windows value.
        /// </summary>
        Win95 = 1,
        Win98,
        Win98SE,
        WinMe,

        NT351,
        NT40,
        NT2000,

        WinXP,

        Win2003,
        Win2003_SBS,
        Win2003R2,
        Win2003R2_SBS,

        WinVista,

        Win2008,
        Win2008_SBS,
        Win7,

        Win2008R2,
        Win2008R2_SBS,
        Win2008R2_SBS2011,

        Win8Client,
        Win2012,
        Win81,
        Win2012R2,

        Win10,

        Win10Server,
        Win2016,
        Win2019,

        /// <summary>
        /// OsX and Linux are pinned at 100 and 200, and the Rhel members are set explicitly from
        /// 201 to 236.
        /// </summary>
        OsX = 100,

        Linux = 200,
        Rhel21 = 201,
        Rhel30 = 202,
        Rhel31 = 203,
        Rhel32 = 204,
        Rhel33 = 205,
        Rhel34 = 206,
        Rhel35 = 207,
        Rhel40 = 208,
        Rhel41 = 209,
        Rhel42 = 210,
        Rhel43 = 211,
        Rhel44 = 212,
        Rhel45 = 213,
        Rhel50 = 214,
        Rhel51 = 215,
        Rhel52 = 216,
        Rhel53 = 217,
        Rhel54 = 218,
        Rhel55 = 219,
        Rhel56 = 220,
        Rhel57 = 221,
        Rhel58 = 222,
        Rhel59 = 223,
        Rhel510 = 224,
        Rhel60 = 225,
        Rhel61 = 226,
        Rhel62 = 227,
        Rhel63 = 228,
        Rhel64 = 229,
        Rhel65 = 230,
        Rhel66 = 231,
        Rhel67 = 232,
        Rhel70 = 233,
        Rhel71 = 234,
        Rhel72 = 235,
        Rhel73 = 236,
    }

    public enum AppType
    {
        BrileRo,
        BrileRoViewer,
    }

    /// <summary>
    /// <seealso href="https://msdn.microsoft.com/en-us/library/windows/desktop/aa394239(v=vs.85).aspx"/>
    /// </summary>
    public enum EditionType
    {
        Business,
        Core,
        DataCenter,
        Embedded,
        Enterprise,
        Essentials,
        Home,
        HomeBasic,
        HomePremium,
        Professional,
        Premium,
        Standard,
        Starter,
        Storage,
        Ultimate,
        Web,
    }

    public enum OsArchitecture
    {
        /// <summary>
        /// The values equal the bit widths, so casting to int gives 32 or 64.
        /// </summary>
        Win32 = 32,
        Win64 = 64,
    }

    public enum OsPlatformType
    {
        Workstation,
        Server,
    }
}
