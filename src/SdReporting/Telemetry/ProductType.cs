/*
 * Classifies a reported product as a product, a component or third party. Zero, the default, is
 * the first of these.
 */
namespace Diag.Telemetry
{
    public enum ProductType
    {
        AlvovioProduct = 0,
        AlvovioComponent = 1,
        ThirdParty = 2,
    }
}
