/*
 * Builds the WSS cloud map record with only its base view and short name set, and no paths.
 */
using Diag.Reports.Wss;
using static Diag.ProductName;

namespace Diag.Collect.Products.Win.Wss.Cloud
{
    class MapInfo
    {
        // WssCloudComponent
        static internal MapIdsWssInfo Create()
        {
            return new MapIdsWssInfo()
            {
                BaseView = WssCloud.BaseView,
                ProductShortName = ProductShortName.WssCloud,
            };
        }
    }
}
