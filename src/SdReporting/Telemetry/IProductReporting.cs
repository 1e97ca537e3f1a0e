/*
 * Settable product details for telemetry: short name, install status, product type and version.
 */
namespace Diag.Telemetry
{
    public interface IProductReporting
    {
        string ShortName { get; set; }

        ProductStatus Status { get; set; }

        ProductType ProdType { get; set; }

        string Version { get; set; }
    }
}
