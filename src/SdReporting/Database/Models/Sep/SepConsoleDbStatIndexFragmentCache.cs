/*
 * Holds the ten index fragmentation values as plain properties with no Realm tie, and Create turns
 * them into a new SepConsoleDbStatIndexFragment.
 */
using System;
using Realms;
using PropertyChanged;

namespace Diag.Database.Models.Sep
{
    /// <inheritdoc />
    public sealed class SepConsoleDbStatIndexFragmentCache : IRealmObjectCache
    {
        public String IndexId { get; set; }

        public String Name { get; set; }

        public String AvgFragmentationInPercent { get; set; }

        public String IndexTypeDesc { get; set; }

        public String FragmentCount { get; set; }

        public String PageCount { get; set; }

        public String IndexDepth { get; set; }

        public String IndexLevel { get; set; }

        public String AllowRowLocks { get; set; }

        public String AllowPageLocks { get; set; }

        /// <inheritdoc />
        public RealmObject Create()
        {
            // The new object is unmanaged, so each initializer setter fills a backing field and
            // raises PropertyChanged. Nulls pass through unchanged, and the object is in no Realm
            // until a caller adds it.
            return new Database.Models.Sep.SepConsoleDbStatIndexFragment { IndexId = IndexId, Name = Name, AvgFragmentationInPercent = AvgFragmentationInPercent, IndexTypeDesc = IndexTypeDesc, FragmentCount = FragmentCount, PageCount = PageCount, IndexDepth = IndexDepth, IndexLevel = IndexLevel, AllowRowLocks = AllowRowLocks, AllowPageLocks = AllowPageLocks };
        }
    }
}
