/*
 * Holds the values of a map entry and builds an SdMap realm object from them through Create. The
 * three-argument constructor takes the product, map type and name from a dotted id.
 */
using Diag.Lib;
using PropertyChanged;
using Realms;
using System;

#pragma warning disable CA1056 // URI-like properties should not be strings
#pragma warning disable CA1062 // Validate arguments of public methods
#pragma warning disable CA1303 // Do not pass literals as localized parameters
#pragma warning disable CA1704 // Names should not contain underscores
#pragma warning disable CA1707 // Identifiers should not contain underscores

namespace Diag.Database.Models.DalreLin
{
    public sealed class SdMapCache : IRealmObjectCache
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string ProductShortNameStr { get; set; }
        public string MapTypeStr { get; set; }
        public string Source { get; set; }
        public string Value { get; set; }

        public Realms.RealmObject Create() => new SdMap
        {
            Id = Id,
            Name = Name,
            ProductShortNameStr = ProductShortNameStr,
            MapTypeStr = MapTypeStr,
            Source = Source,
            Value = Value
        };

        public SdMapCache()
        {
        }

        /// <summary>
        /// The id must have at least three dot-separated parts or the indexing throws, and a null
        /// id throws on Split. For example, "P.T.N" gives product "P", type "T" and name "N"; any
        /// parts after the third are dropped.
        /// </summary>
        public SdMapCache(string id, string value, string source)
        {
            Id = id;
            var splitArray = id.Split('.');
            ProductShortNameStr = splitArray[0];
            MapTypeStr = splitArray[1];
            Name = splitArray[2];
            Value = value;
            Source = source;
        }
    }
}
