/*
 * Plain in-memory counterpart of SdFactCheck, not itself a Realm object, with the same status
 * fields and lazy parsing. Create turns it and all its nested caches into a new SdFactCheck tree,
 * and its status ranking uses the shared rule in SdFactCheck.
 */
using Seltabex.Database;
using System.Collections.Generic;
using Diag.Lib;
using Realms;

namespace Diag.Database.Models.DalreLin
{
    public sealed class SdFactCheckCache : IRealmObjectCache
    {
        private SdFact.Enums.Status _status;

        public int StatusInt { get; set; }

        public string StatusStr { get; set; }

        [Ignored]
        public SdFact.Enums.Status Status
        {
            get
            {
                // As in SdFactCheck, HasNotRun serves as the 'not parsed yet' marker.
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

        public string Fact { get; set; }

        public string State { get; set; }

        public string Data { get; set; }

        public string DataSource { get; set; }

        public string DbTableJson { get; set; }

        public RealmObject Create()
        {
            // The string and integer are copied directly, so the new object parses its status on
            // first read.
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

            foreach (var sdFactCheck1 in SdFactChecks)
            {
                // Recurses into each child; the cast succeeds because this Create returns an
                // SdFactCheck.
                sdFactCheck.SdFactChecks.Add(sdFactCheck1.Create() as SdFactCheck);
            }

            return sdFactCheck;
        }

        /// <summary>
        /// Starts as an empty list, so Create and the ranking can iterate it without a null check;
        /// an empty list ranks as ErrorNoData.
        /// </summary>
        public IList<SdFactCheckCache> SdFactChecks { get; } = new List<SdFactCheckCache>();

        public SdFactCheckCache()
        {
        }

        public SdFactCheckCache(SdFact.Enums.Status status, string fact)
        {
            Status = status;
            Fact = fact;
        }

        public SdFactCheckCache(SdFact.Enums.Status status, string fact, DbTable dbTable) : this(status, fact)
        {
            DbTableJson = dbTable.ToJsonString();
        }

        public SdFact.Enums.Status GetStatusOfSdFactChecks()
        {
            return SdFactCheck.GetStatusOfSdFactChecks(SdFactChecks);
        }
    }
}
