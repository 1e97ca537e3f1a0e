/*
 * Returns the HKLM software registry root, with or without the WOW6432Node branch.
 */
namespace Diag.Reports
{
    public class ReportLib
    {
        public static string GetHkeySoftware(bool isWow6432Node) {
            return isWow6432Node ? "HKEY_LOCAL_MACHINE\\SOFTWARE\\WOW6432Node\\" : "HKEY_LOCAL_MACHINE\\SOFTWARE\\";
        }
    }
}
