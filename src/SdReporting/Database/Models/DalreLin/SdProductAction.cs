/*
 * Records that an action of a given type applies to a product, as a Realm object whose key
 * SdProductActionCache builds from the product short name and action type; ProductShortNameStr is
 * indexed for per-product queries, and the enum views are read from the stored strings.
 */
using Diag.Lib;
using Realms;

namespace Diag.Database.Models.DalreLin
{
    [PreserveAttribute(AllMembers = true)]
    public sealed class SdProductAction : RealmObject
    {
        public class Enums
        {
            public enum ActionType
            {
                DataStandard,
                ReportsConfigReview,
                Facts,
                ProductLogging
            }
        }

        [PrimaryKey]
        public string Id { get; set; }

        [Indexed]
        public string ProductShortNameStr { get; set; }
        public ProductName.ProductShortName ProductShortName => SdConvert.GetEnum<ProductName.ProductShortName>(ProductShortNameStr);

        public string ActionTypeStr { get; set; }
        public SdProductAction.Enums.ActionType ActionType => SdConvert.GetEnum<SdProductAction.Enums.ActionType>(ActionTypeStr);

        public SdProductAction() : base() { }
    }
}
