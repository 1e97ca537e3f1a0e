/*
 * The kind of license. Zero, the default, is None; the others are Normal, Trial, Temporary and
 * NFR.
 */
namespace Diag.Telemetry
{
    public enum LicenseType
    {
        None = 0,
        Normal = 1,
        Trial = 2,
        Temporary = 3,
        NFR = 4,
    }
}
