namespace Diag.Database.Models.Win
{
    /// <summary>
    /// The values are bit widths, so a value can be used as a number of bits.
    /// </summary>
    public enum OsArchitecture
    {
        Win32 = 32,
        Win64 = 64,
    }

    public enum EditionType
    {
        Business = 0,
        Core = 1,
        DataCenter = 2,
        Embedded = 3,
        Enterprise = 4,
        Essentials = 5,
        Home = 6,
        HomeBasic = 7,
        HomePremium = 8,
        Professional = 9,
        Premium = 10,
        Standard = 11,
        Starter = 12,
        Storage = 13,
        Ultimate = 14,
        Web = 15,
    }

    /// <summary>
    /// A system is either a workstation or a server.
    /// </summary>
    public enum OsPlatformType
    {
        Workstation = 0,
        Server = 1,
        // Names the callers use for the same platforms.
        Client = Workstation,
        WIN32NT = Workstation,
        NT = Server,
    }

    /// <summary>
    /// Bit values: Both = Native | Wow64 = 1 | 2 = 3.
    /// </summary>
    public enum OsRedirection
    {
        Native = (1 << 0),
        Wow64 = (1 << 1),
        Both = (Native | Wow64),

        // Names the callers use for the same views. ToString() of a value with several names
        // gives any one of them (the stored WinRegKey.OsRedirection text is not read back).
        None = 0,
        OsDefault = None,
        Disabled = Native,
        Win = Native,
        Win64 = Native,
        x64 = Native,
        Key64 = Native,
        KeyWow64_64 = Native,
        Bit64 = Native,
        Bits64 = Native,
        Sys64 = Native,
        Only64 = Native,
        System32 = Native,
        Native64Bit = Native,
        IsWin64Normal = Native,
        Redirect64 = Native,
        Enabled = Wow64,
        Win32 = Wow64,
        Bit32 = Wow64,
        LocalMachine_32 = Wow64,
        Sys32Redirected = Wow64,
        Standard32bitOr64bit = Both,
        w3264 = Both,
        WowNative = Both,
        IsWin64Share = Both,
        Default_64BitDefault_32Bit = Both,

        /// <summary>
        /// The file system as the process sees it, without a native path pass.
        /// </summary>
        LogicalFileSystem = (1 << 2),
    }

    /// <summary>
    /// The values are grouped by family: Windows from 1 to 38, OsX at 100, Linux and RHEL from 200.
    /// New Windows versions must stay below 100 to keep the groups apart.
    /// </summary>
    public enum OsType
    {
        Unknown = 0,

        Win95 = 1,
        Win98 = 2,
        Win98SE = 3,
        WinMe = 4,
        NT351 = 5,
        NT40 = 6,
        NT2000 = 7,
        WinXP = 8,
        Win2003 = 9,
        Win2003_SBS = 10,
        Win2003R2 = 11,
        Win2003R2_SBS = 12,
        WinVista = 13,
        Win2008 = 14,
        Win2008_SBS = 15,
        Win7 = 16,
        Win2008R2 = 17,
        Win2008R2_SBS = 18,
        Win2008R2_SBS2011 = 19,
        Win8Client = 20,
        Win2012 = 21,
        Win81 = 22,
        Win2012R2 = 23,
        Win10 = 24,
        Win10Server = 25,
        Win2016 = 26,
        Win2019 = 27,
        Win11 = 28,
        Win2022 = 29,
        Win2025 = 30,

        /// <summary>
        /// Editions a system can change to (OsTypeChange), kept in the Windows group.
        /// </summary>
        Win81EmbeddedOrEmbeddedIndustryE = 31,
        Win81EmbeddedIndustryAutomotive = 32,
        Win10Enterprise = 33,
        Win10EnterpriseG = 34,
        Win10EnterpriseN = 35,
        Win10EnterpriseGn = 36,
        Win10IotCore = 37,
        Win10IotCoreCommercial = 38,

        /// <summary>
        /// The gaps between families leave room to add versions without renumbering.
        /// </summary>
        OsX = 100,

        /// <summary>
        /// Linux is the generic entry. The RHEL releases follow it in version order.
        /// </summary>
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
}
