/*
 * Lists the launch-protection levels of a service, numbered 0 to 5; warning 1591, about missing
 * XML documentation, is turned off for this file.
 */
#pragma warning disable 1591

namespace Diag.Database.Models.Win
{
    public enum LaunchProtectedType
    {
        SERVICE_LAUNCH_PROTECTED_NONE = 0,
        SERVICE_LAUNCH_PROTECTED_WINDOWS = 1,
        SERVICE_LAUNCH_PROTECTED_WINDOWS_LIGHT = 2, // win10 1607
        SERVICE_LAUNCH_PROTECTED_ANTIMALWARE_LIGHT = 3, // win10 1703
        SERVICE_LAUNCH_PROTECTED_NOT_APPLICABLE = 4, // >= win10 1809
        SERVICE_LAUNCH_PROTECTED_UNKNOWN = 5,
    }
}
