/*
 * Holds fact data outside any realm and builds a stored SdFact from it, including its child fact
 * checks. Enum values sit beside text copies, and the enum getters parse the text on first use and
 * keep the result. Create copies only the text and integer fields into the new SdFact, then
 * converts each SdFactCheckCache in the list through its own Create.
 */
using Seltabex.Database;
using System.Collections.Generic;
using static Diag.ProductName;
using Diag.Lib;

namespace Diag.Database.Models.DalreLin
{
    public sealed class SdFactCache : IRealmObjectCache
    {
#pragma warning disable CS8632 // The annotation for nullable reference types should only be used in code within a '#nullable' annotations context.
        public string? Id { get; set; }

        // using string prop to enable proper serialization for cross-thread communication
        public string? ProductShortNameStr { get; set; }
        private ProductShortName _productShortName;
        public ProductShortName ProductShortName
        {
            get
            {
                // Returns the cached value once it is non-default, or the default when the text is
                // null or empty. Otherwise the text is parsed and cached, so a name that parses to
                // the default value is parsed again on each read. Once a non-default value is
                // cached, later direct writes to ProductShortNameStr are not reflected here.
                if (_productShortName != default || (ProductShortNameStr == null || ProductShortNameStr.IsNullOrEmpty()))
                    return _productShortName;

                _productShortName = SdConvert.GetEnum<ProductShortName>(ProductShortNameStr);
                return _productShortName;
            }

            set
            {
                ProductShortNameStr = value.ToString();
                _productShortName = value;
            }
        }

        public string? StatusStr { get; set; }
        public int StatusInt { get; set; }
        private SdFact.Enums.Status _status;
        public SdFact.Enums.Status Status
        {
            get
            {
                if (_status != default || (StatusStr == null || StatusStr.IsNullOrEmpty()))
                    return _status;

                _status = SdConvert.GetEnum<SdFact.Enums.Status>(StatusStr);
                return _status;
            }

            // Sets the text, integer and cached forms together; StatusInt changes only through
            // this setter or a direct assignment.
            set
            {
                StatusStr = value.ToString();
                StatusInt = (int)value;
                _status = value;
            }
        }

        public string? Impact { get; set; }
        public string? Fact { get; set; }
        public string? Recommendation { get; set; }
        public string? DbTableJson { get; set; }

        /// <summary>
        /// Starts as the name of the Tree display type, and DisplayType parses this text again on
        /// every read, with no cache.
        /// </summary>
        public string? DisplayTypeStr { get; set; } = SdFact.Enums.DisplayType.Tree.ToString();
#pragma warning restore CS8632 // The annotation for nullable reference types should only be used in code within a '#nullable' annotations context.
        public SdFact.Enums.DisplayType DisplayType { get { return SdConvert.GetEnum<SdFact.Enums.DisplayType>(DisplayTypeStr); } }

        public Realms.RealmObject Create()
        {
            var fact = new SdFact
            {
                Id = Id,
                ProductShortNameStr = ProductShortNameStr,
                StatusStr = StatusStr,
                StatusInt = StatusInt,
                Impact = Impact,
                Fact = Fact,
                Recommendation = Recommendation,
                DbTableJson = DbTableJson,
                DisplayTypeStr = DisplayTypeStr
            };

            // Each child is converted by its own Create and cast with as, and the resulting
            // objects are added to the new fact's SdFactChecks collection.
            foreach (var sdFactCheckCache in SdFactChecks)
            {
                fact.SdFactChecks.Add(sdFactCheckCache.Create() as SdFactCheck);
            }

            return fact;
        }

        public IList<SdFactCheckCache> SdFactChecks { get; } = new List<SdFactCheckCache>();

        public SdFactCache() { }

        public SdFactCache(ProductShortName productShortName)
        {
            ProductShortName = productShortName;
        }

        public SdFact.Enums.Status GetStatusOfSdFactChecks()
        {
            return SdFactCheck.GetStatusOfSdFactChecks(SdFactChecks);
        }

        public void SetDbTableJson(DbTable dbTable)
        {
            DbTableJson = dbTable.ToJsonString();
        }
    }
}
