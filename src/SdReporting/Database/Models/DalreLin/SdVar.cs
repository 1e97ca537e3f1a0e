/*
 * Stores named values for a product as strings in Realm, keyed by an Id of the form product.name,
 * and offers static helpers to read one back as a typed value. CreateId builds that key. The Get
 * overloads build or take it, find the SdVar through an IDbReader, and convert the stored Value
 * string with SdConvert.ChangeType. NameFromId recovers the name part from a key. Properties
 * follow the same managed/unmanaged accessor pattern as the other Realm models here.
 */
using System;
using Realms;
using System.Diagnostics.CodeAnalysis;
using PropertyChanged;
using System.CommandLine.Parsing;
using System.Text.Json.Serialization;
using Diag.Lib;

namespace Diag.Database.Models.DalreLin
{
    [Preserve(AllMembers = true)]
    public sealed class SdVar : RealmObject
    {
        #region Database Properties

        private string _Id;

        /// <summary>
        /// Get finds records only by this key, so a record whose Id was not built by CreateId from
        /// its product and Name cannot be reached through the name-based overloads.
        /// </summary>
        [PrimaryKey, Preserve]
        [DoNotNotify]
        [WovenProperty]
        public string Id
        {
            get { return IsManaged ? (string)GetValue(nameof(Id)) : _Id; }
            set
            {
                if (IsManaged) SetValueUnique(nameof(Id), value);
                else
                {
                    _Id = value;
                    RaisePropertyChanged(nameof(Id));
                }
            }
        }
        private string _ProductShortNameStr;
        [WovenProperty, Indexed, Preserve]
        [DoNotNotify]
        public string ProductShortNameStr
        {
            get
            {
                return IsManaged ? ((string)GetValue(nameof(ProductShortNameStr))) : _ProductShortNameStr;
            }
            set
            {
                if (IsManaged) SetValue(nameof(ProductShortNameStr), value);
                else
                {
                    _ProductShortNameStr = value;
                    RaisePropertyChanged(nameof(ProductShortNameStr));
                }
            }
        }
        public ProductName.ProductShortName ProductShortName => Lib.SdConvert.GetEnum<ProductName.ProductShortName>(ProductShortNameStr);
        private string _Name;
        [WovenProperty]
        [Preserve]
        [DoNotNotify]
        public string Name
        {
            get { return IsManaged ? ((string)GetValue(nameof(Name))) : _Name; }
            set
            {
                if (IsManaged) SetValue(nameof(Name), value);
                else
                {
                    _Name = value;
                    RaisePropertyChanged(nameof(Name));
                }
            }
        }
        private string _Value;
        [WovenProperty]
        [Preserve]
        [DoNotNotify]
        public string Value
        {
            // Value holds the data as text; Get<T> converts it on read, and ValueType records a
            // type name alongside it.
            get { return IsManaged ? ((string)GetValue(nameof(Value))) : _Value; }
            set
            {
                if (IsManaged) SetValue(nameof(Value), value);
                else
                {
                    _Value = value;
                    RaisePropertyChanged(nameof(Value));
                }
            }
        }
        private string _ValueType;
        [WovenProperty]
        [Preserve]
        [DoNotNotify]
        public string ValueType
        {
            get
            {
                return IsManaged ? ((string)GetValue(nameof(ValueType))) : _ValueType;
            }
            set
            {
                if (IsManaged) SetValue(nameof(ValueType), value);
                else
                {
                    _ValueType = value;
                    RaisePropertyChanged(nameof(ValueType));
                }
            }
        }
        private string _GroupType;
        /// <summary>
        /// Indexed so queries that select variables by GroupType can use an index.
        /// </summary>
        [WovenProperty, Indexed, Preserve]
        [DoNotNotify]
        public string GroupType
        {
            get
            {
                return IsManaged ? ((string)GetValue(nameof(GroupType))) : _GroupType;
            }
            set
            {
                if (IsManaged) SetValue(nameof(GroupType), value);
                else
                {
                    _GroupType = value;
                    RaisePropertyChanged(nameof(GroupType));
                }
            }
        }
        private string _Source;
        [WovenProperty]
        [Preserve]
        [DoNotNotify]
        public string Source
        {
            get
            {
                return IsManaged ? ((string)GetValue(nameof(Source))) : _Source;
            }
            set
            {
                if (IsManaged) SetValue(nameof(Source), value);
                else
                {
                    _Source = value;
                    RaisePropertyChanged(nameof(Source));
                }
            }
        }
        #endregion
        #region Create string
        /// <summary>
        /// Joins the enum member name and the variable name with a dot, e.g. product member P and
        /// name "Timeout" give "P.Timeout"; a name that itself contains dots is kept as is.
        /// </summary>
        public static string CreateId(ProductName.ProductShortName productShortName, string name) => $"{productShortName}.{name}";

        /// <summary>
        /// String shortcut: the same lookup as Get&lt;string&gt;, with the key built by CreateId.
        /// </summary>
        public static string Get(IDbReader dbReader, ProductName.ProductShortName productShortNameStr, string name) => Get<string>(dbReader, CreateId(productShortNameStr, name));
        public static string Get(IDbReader dbReader, string id) => Get<string>(dbReader, id);
        public static T Get<T>(IDbReader dbReader, ProductName.ProductShortName productShortName, string name) => Get<T>(dbReader, CreateId(productShortName, name));
        /// <summary>
        /// Looks the record up by primary key. A missing record, or a Value that IsNullOrEmpty
        /// flags, returns default(T) (null for string, 0 for int) without calling the converter, so
        /// an empty stored value cannot be told apart from an absent one.
        /// </summary>
        public static T Get<T>(IDbReader dbReader, string id)
        {
            var sdVarDbo = dbReader.Find<SdVar>(id);
            if (sdVarDbo == null) return default;
            if (sdVarDbo.Value.IsNullOrEmpty()) return default;
            // Only non-empty text reaches ChangeType; what happens on text that does not fit T is
            // left to SdConvert.
            return Lib.SdConvert.ChangeType<T>(sdVarDbo.Value);
        }

        /// <summary>
        /// Returns the piece that BisectAtLast writes to name when the id is split at its last '.',
        /// and falls back to the whole id when that piece is null or empty.
        /// </summary>
        internal static string NameFromId(string id)
        {
            string name;
            id.BisectAtLast('.', false, out name);
            if (!name.IsNullOrEmpty()) return name;
            return id;
        }
        #endregion
    }

}
