/*
 * Whether a license quantity counts licenses or users. Zero, the default, means licenses.
 */
namespace Diag.Telemetry
{
    public enum LicenseQtyType
    {
        Licenses = 0,
        Users = 1,
    }
}
