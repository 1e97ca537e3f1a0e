/*
 * One check result inside a fact, stored through Realm in the same string-plus-integer status form
 * as SdFact, and able to hold nested checks of its own. State text is drawn from the constants
 * declared here. The static GetStatusOfSdFactChecks overloads reduce a list of checks, whether
 * persisted or cached, to the single highest-ranked status. SdFact, SdFactCheckCache and the
 * instance method all delegate to them.
 */
using Seltabex.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using Diag.Lib;
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.DalreLin
{
    [Preserve(AllMembers = true)]
    public sealed class SdFactCheck : RealmObject
    {
        public const string StateAccessible = "Accessible";
        public const string StateInaccessible = "Inaccessible";
        public const string StateNotPresent = "Not Present";
        public const string StatePresent = "Present";
        public const string StateMissing = "Missing";
        public const string StateRunning = "Running";
        public const string StateNotRunning = "Not Running";

        /// <summary>
        /// Parsed cache for StatusStr; HasNotRun means not parsed yet.
        /// </summary>
        private SdFact.Enums.Status _status;

        [DoNotNotify]
        [Preserve]
        public int StatusInt { get; set; }

        [DoNotNotify]
        [Preserve]
        public string StatusStr { get; set; }

        [Ignored]
        public SdFact.Enums.Status Status
        {
            get
            {
                // A stored HasNotRun status is parsed again on every read, since it looks like an
                // empty cache.
                if (_status != SdFact.Enums.Status.HasNotRun || StatusStr.IsNullOrEmpty())
                {
                    return _status;
                }

                _status = SdConvert.GetEnum<SdFact.Enums.Status>(StatusStr);
                return _status;
            }
            set
            {
                StatusStr = value.ToString();
                StatusInt = (int)value;
                _status = value;
            }
        }

        [DoNotNotify]
        [Preserve]
        public string Fact { get; set; }

        [DoNotNotify]
        [Preserve]
        public string State { get; set; }

        [DoNotNotify]
        [Preserve]
        public string Data { get; set; }

        [DoNotNotify]
        [Preserve]
        public string DataSource { get; set; }

        [DoNotNotify]
        [Preserve]
        public string DbTableJson { get; set; }

        [Preserve]
        public IList<SdFactCheck> SdFactChecks { get; }

        [Preserve]
        public SdFactCheck()
        {
        }

        public SdFactCheck(SdFact.Enums.Status status, string fact)
        {
            Status = status;
            Fact = fact;
        }

        public SdFactCheck(SdFact.Enums.Status status, string fact, DbTable dbTable) : this(status, fact)
        {
            // The table is serialized once, at construction.
            DbTableJson = dbTable.ToJsonString();
        }

        public SdFactCheck Clone()
        {
            // The status is copied as its stored string and integer, which leaves the copy's cache
            // empty until the first read.
            var sdFactCheck = new SdFactCheck
            {
                StatusInt = StatusInt,
                StatusStr = StatusStr,
                Fact = Fact,
                State = State,
                Data = Data,
                DataSource = DataSource,
                DbTableJson = DbTableJson
            };

            // Children are cloned recursively to any depth.
            foreach (var sdFact in SdFactChecks)
            {
                sdFactCheck.SdFactChecks.Add(sdFact.Clone());
            }

            return sdFactCheck;
        }

        public SdFact.Enums.Status GetStatusOfSdFactChecks()
        {
            return GetStatusOfSdFactChecks(SdFactChecks);
        }

        public DbTable GetDbTableJson(Version version)
        {
            return DbTableJson.IsNullOrEmpty() ? null : DbTable.DeserializeJsonStr(DbTableJson, version);
        }

        public string StatusAsText => EnumsAsStr.AsText(Status);


        /// <summary>
        /// Picks the check with the largest StatusInt and returns its Status. Example: Ok (3),
        /// ErrorWarning (5) and Information (2) give ErrorWarning. An empty list gives ErrorNoData,
        /// and so does a null list through the null-conditional chain.
        /// </summary>
        internal static SdFact.Enums.Status GetStatusOfSdFactChecks(IList<SdFactCheck> sdFactChecks)
        {
            if (sdFactChecks is { Count: 0 })
            {
                return SdFact.Enums.Status.ErrorNoData;
            }

            // The LINQ ordering is stable, so on a tie the earliest such check wins. The result is
            // then read from its Status, which parses StatusStr.
            var first = sdFactChecks?.OrderByDescending(static p => p.StatusInt).First();
            return first?.Status ?? SdFact.Enums.Status.ErrorNoData;
        }

        /// <summary>
        /// Applies the same rule to cache objects, so a tree ranks alike before and after it is
        /// turned into SdFactCheck objects.
        /// </summary>
        internal static SdFact.Enums.Status GetStatusOfSdFactChecks(IList<SdFactCheckCache> sdFactChecks)
        {
            if (sdFactChecks is { Count: 0 })
            {
                return SdFact.Enums.Status.ErrorNoData;
            }

            var first = sdFactChecks?.OrderByDescending(static p => p.StatusInt).First();
            return first?.Status ?? SdFact.Enums.Status.ErrorNoData;
        }
    }
}
