/*
 * Lists the non-support products that have at least one recorded action, each as a
 * ProductShortName tagged with this session's id, for reporting in pings. Any exception while
 * reading the database is logged and yields an empty list, discarding whatever was collected.
 */
using System.Collections.Generic;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;

namespace Diag.Telemetry.Reporting
{
    public static class ProductsScannedForPings
    {
        public static List<ProductShortName> Create(IDbConfig dbConfig)
        {
            try
            {
                var productList = new List<ProductShortName>();

                using (var db = dbConfig.GetDbReader())
                {
                    foreach (var productAction in db.All<SdProductAction>())
                    {
                        // Several actions can name one product; only the first one adds it.
                        if (productList.Exists(p => p.ShortName == productAction.ProductShortNameStr))continue;
                        var product = db.Find<SdProduct>(productAction.ProductShortNameStr);
                        // Actions whose short name matches no product are skipped.
                        if (product == null) continue;
                        if (product.ProductType == SdProduct.Enums.ProductType.Support) continue;
                        productList.Add(new ProductShortName(product.ProductShortNameStr, Properties.Current.SessionId));
                    }

                }

                return productList;
            }
            catch (System.Exception ex)
            {
                LogFile.Current.Write(ex);
            }
            return new List<ProductShortName>();
        }
    }
}
