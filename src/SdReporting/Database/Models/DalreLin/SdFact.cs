/*
 * Persisted diagnostic finding for one product, stored through Realm with each enum kept as its
 * name string and the status also kept as an indexed integer. The ignored enum properties parse
 * those strings on first read and cache the result in private fields, and their setters write the
 * string, the integer and the cache together. A fact owns a tree of SdFactCheck children, and
 * GetStatusOfSdFactChecks reduces their statuses to the highest-ranked one. A DbTable travels with
 * the fact as JSON text, and Clone gives a deep copy that is not yet in Realm.
 */
using Seltabex.Database;
using System;
using System.Collections.Generic;
using Diag.Lib;
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.DalreLin
{
    [Preserve(AllMembers = true)]
    public sealed class SdFact : RealmObject
    {
        /// <summary>
        /// Parsed cache for ProductShortNameStr; the enum's default value doubles as the marker for
        /// 'not parsed yet'.
        /// </summary>
        private ProductName.ProductShortName _productShortName;

        /// <summary>
        /// Parsed cache for StatusStr; HasNotRun doubles as the 'not parsed yet' marker.
        /// </summary>
        private Enums.Status _status;

        [DoNotNotify]
        [PrimaryKey]
        [Preserve]
        public string Id { get; set; }

        [DoNotNotify]
        [Indexed]
        [Preserve]
        public string ProductShortNameStr { get; set; }

        [Ignored]
        public ProductName.ProductShortName ProductShortName
        {
            get
            {
                // The cache is reused unless it holds the default. If the parsed value is itself
                // the default, the string is parsed again on every read. With no string there is
                // nothing to parse, so the default comes back.
                if (_productShortName != default || ProductShortNameStr.IsNullOrEmpty())
                {
                    return _productShortName;
                }

                _productShortName = SdConvert.GetEnum<ProductName.ProductShortName>(ProductShortNameStr);
                return _productShortName;
            }
            set
            {
                ProductShortNameStr = value.ToString();
                _productShortName = value;
            }
        }

        [DoNotNotify]
        [Preserve]
        public string StatusStr { get; set; }

        /// <summary>
        /// Holds the numeric rank, so queries and the status ranking can sort by severity without
        /// parsing strings.
        /// </summary>
        [DoNotNotify]
        [Indexed]
        [Preserve]
        public int StatusInt { get; set; }

        [Ignored]
        public Enums.Status Status
        {
            get
            {
                // A stored HasNotRun looks like an empty cache, so it is parsed again on each
                // read.
                if (_status != Enums.Status.HasNotRun || StatusStr.IsNullOrEmpty())
                {
                    return _status;
                }

                _status = SdConvert.GetEnum<Enums.Status>(StatusStr);
                return _status;
            }
            set
            {
                // Value 6 has three names, so the string may read Error, Fail or Exception; each
                // of them parses back to 6.
                StatusStr = value.ToString();
                StatusInt = (int)value;
                _status = value;
            }
        }

        [DoNotNotify]
        [Preserve]
        public string Impact { get; set; }

        [DoNotNotify]
        [Preserve]
        public string Fact { get; set; }

        [DoNotNotify]
        [Preserve]
        public string Recommendation { get; set; }

        [Preserve]
        public IList<SdFactCheck> SdFactChecks { get; }

        [DoNotNotify]
        [Preserve]
        public string DbTableJson { get; set; }

        [DoNotNotify]
        [Preserve]
        public string DisplayTypeStr { get; set; } = Enums.DisplayType.Tree.ToString();

        /// <summary>
        /// Parsed from DisplayTypeStr on every read, with no cache; a new fact defaults to Tree.
        /// </summary>
        public Enums.DisplayType DisplayType => SdConvert.GetEnum<Enums.DisplayType>(DisplayTypeStr);

        [Preserve]
        public SdFact()
        {
        }

        /// <summary>
        /// Goes through the setter so the string and the cache are set together.
        /// </summary>
        public SdFact(ProductName.ProductShortName productShortName)
        {
            ProductShortName = productShortName;
        }

        public SdFact Clone()
        {
            // The stored strings and integer are copied directly rather than through the enum
            // setters, so the copy's caches start empty and fill on first read.
            var sdFact = new SdFact
            {
                Id = Id,
                ProductShortNameStr = ProductShortNameStr,
                StatusStr = StatusStr,
                StatusInt = StatusInt,
                Impact = Impact,
                Fact = Fact,
                Recommendation = Recommendation,
                DisplayTypeStr = DisplayTypeStr,
                DbTableJson = DbTableJson
            };

            // Each child is cloned recursively, so the copy shares no check objects with this
            // fact.
            foreach (var sdFactCheck in SdFactChecks)
            {
                sdFact.SdFactChecks.Add(sdFactCheck.Clone());
            }

            return sdFact;
        }

        public Enums.Status GetStatusOfSdFactChecks()
        {
            // An empty list gives ErrorNoData; otherwise the child with the highest StatusInt
            // decides.
            return SdFactCheck.GetStatusOfSdFactChecks(SdFactChecks);
        }

        public string StatusAsText => EnumsAsStr.AsText(Status);

        public void SetDbTableJson(DbTable dbTable)
        {
            // Replaces any JSON stored earlier.
            DbTableJson = dbTable.ToJsonString();
        }

        public DbTable GetDbTableJson(Version version)
        {
            // Returns null when no JSON has been set; otherwise the version is passed through to
            // the deserializer.
            return !DbTableJson.IsNullOrEmpty() ? DbTable.DeserializeJsonStr(DbTableJson, version) : null;
        }

        public class Enums
        {
            public enum DisplayType
            {
                Tree,
                Table,
                Details
            }

            /// <summary>
            /// Declaration order sets the numbers used as severity: HasNotRun 0, NotApplicable 1,
            /// Information 2, Ok 3, ErrorNoData 4, ErrorWarning 5, Error 6.
            /// </summary>
            public enum Status
            {
                HasNotRun,
                NotApplicable,
                Information,
                Ok,
                ErrorNoData,
                ErrorWarning,
                Error,
                // Names the url checkers use for a failed check.
                Fail = Error,
                Exception = Error,
                // Break/fix outcomes the installed-products summary lists after Error. They come
                // after Error so the ranking of the statuses above is unchanged.
                Found,
                /// <summary>
                /// Numbering resumes after Error's 6: Found is 7, CouldBeFixed 8, Fixed 9 and
                /// Adjusted 10. When statuses are sorted by StatusInt, these therefore rank above
                /// Error.
                /// </summary>
                CouldBeFixed,
                Fixed,
                Adjusted,
            }
        }
    }
}
