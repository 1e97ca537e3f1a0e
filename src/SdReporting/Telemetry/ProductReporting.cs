/*
 * JSON payload, schema version 0, describing one product by short name, status, type and version.
 */
using Diag.Lib;

namespace Diag.Telemetry
{
    public class ProductReporting : JsonPingVersion, IProductReporting
    {
        #region public
        public override int CurrentJsonVersion => 0;

        public string ShortName { get; set; }

        public ProductStatus Status { get; set; }

        public ProductType ProdType { get; set; }

        public string Version { get; set; }

        public ProductReporting()
        {
        }
        #endregion
    }
}
