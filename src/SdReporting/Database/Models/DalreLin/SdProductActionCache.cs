/*
 * Holds the values for one SdProductAction outside Realm, and Create turns them into a new,
 * unmanaged SdProductAction.
 */
using Realms;

namespace Diag.Database.Models.DalreLin
{
    public sealed class SdProductActionCache : IRealmObjectCache
    {
        public string Id { get; set; }
        public string ProductShortNameStr { get; set; }
        public string ActionTypeStr { get; set; }
        public RealmObject Create()
        {
            return new SdProductAction
            {
                Id = Id,
                ProductShortNameStr = ProductShortNameStr,
                ActionTypeStr = ActionTypeStr
            };
        }

        public SdProductActionCache() { }

        public SdProductActionCache(ProductName.ProductShortName productShortName, SdProductAction.Enums.ActionType actionType)
            : this(productShortName.ToString(), actionType) { }

        public SdProductActionCache(string productShortNameStr, SdProductAction.Enums.ActionType actionType)
        {
            // The key joins both parts with a dot, e.g. product "Abc" with Facts gives
            // "Abc.Facts", so each product and action pair maps to exactly one primary key.
            Id = $"{productShortNameStr}.{actionType.ToString()}";
            ProductShortNameStr = productShortNameStr;
            ActionTypeStr = actionType.ToString();
        }
    }
}
