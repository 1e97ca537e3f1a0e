/*
 * The install state of a product. Note that a default value, which is zero, reads as Installed.
 */
namespace Diag.Telemetry
{
    public enum ProductStatus
    {
        Installed = 0,
        NotInstalled = 1,
    }
}
