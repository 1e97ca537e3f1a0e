/*
 * Telemetry payloads for UI actions. The base type carries mode, activity and category at JSON
 * version 0, and the other types add a product list, a duration, or both. The timed products type
 * builds one entry per product, each stamped with the current session id.
 */
using System.Collections.Generic;

namespace Diag.Telemetry.Reporting
{
    /// <summary>
    /// Telemetry Ui Action
    /// </summary>
    public class UiAction : JsonPingVersion
    {
        public override int CurrentJsonVersion => 0;
        public UiModeType Mode { get; set; }
        public UiActivityType Activity { get; set; }
        public CategoryType Category { get; set; }
    }

    public class UiActionProducts : UiAction
    {
        public List<ProductShortName> Products { get; set; }
    }

    public class UiActionProductsTimed : UiActionTimed
    {
        public UiActionProductsTimed()
        {
        }

        /// <summary>
        /// Every entry gets the same seconds value; ProductCnt is not set by this constructor.
        /// </summary>
        public UiActionProductsTimed(long seconds, List<Product> products)
        {
            foreach (Product product in products)
            {
                Products.Add(new ProductShortNameTimed(product.SdProduct.ProductShortNameStr, Properties.Current.SessionId)
                        {Seconds = seconds});
            }
        }

        public List<ProductShortNameTimed> Products { get; set; } = new List<ProductShortNameTimed>();
    }

    public class UiActionTimed : UiAction
    {
        public long Seconds { get; set; }
        public int ProductCnt { get; set; }
    }
}
