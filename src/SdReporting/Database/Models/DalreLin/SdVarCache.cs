/*
 * Builds SdVar records outside Realm. The plain properties mirror SdVar, the static Create
 * factories fill them from a typed value, and Create() copies them into a new unmanaged SdVar
 * ready to be added.
 */
using Realms;
using System;

namespace Diag.Database.Models.DalreLin
{
    public sealed class SdVarCache: IRealmObjectCache
    {
        public string Id { get; set; }
        public string ProductShortNameStr { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public string ValueType { get; set; }
        public string GroupType { get; set; }
        public string Source { get; set; }

        public RealmObject Create() => new SdVar() { Id = Id, ProductShortNameStr = ProductShortNameStr, Name = Name, Value = Value, ValueType = ValueType, GroupType = GroupType, Source = Source };

        public SdVarCache()
        {
        }

        /// <summary>
        /// Id comes from CreateId and Source from source.FullName. Value is value.ToString() and
        /// ValueType is its runtime type name, e.g. 42 gives "42" and "System.Int32". A null value
        /// throws on ToString.
        /// </summary>
        public static SdVarCache Create<T>(ProductName.ProductShortName productShortName, string name, T value, Diag.Lib.ObjectName source, string groupType = null) =>
            new SdVarCache(productShortName, groupType, name, value.ToString(), value.GetType().ToString(), source);

        /// <summary>
        /// Takes the key as given and derives Name through NameFromId; Source here is
        /// source.ToString(), not FullName as in the other factory.
        /// </summary>
        public static SdVarCache Create<T>(string id, ProductName.ProductShortName productShortName, T value, Diag.Lib.ObjectName source, string groupType = null)
        {
            var name = SdVar.NameFromId(id);
            return new SdVarCache(id, productShortName.ToString(), groupType, name, value.ToString(), value.GetType().ToString(), source.ToString());
        }

        private SdVarCache(ProductName.ProductShortName productShortName, string groupType, string name, string value, string valueType, Diag.Lib.ObjectName source) : this(SdVar.CreateId(productShortName, name),
            productShortName.ToString(), groupType, name, value, valueType, source.FullName)
        {

        }

        private SdVarCache(string id, string productShortNameStr, string groupType, string name, string value, string valueType, string source)
        {
            Id = id;
            ProductShortNameStr = productShortNameStr;
            GroupType = groupType;
            Name = name;
            Value = value;
            ValueType = valueType;
            Source = source;
        }
    }
}
