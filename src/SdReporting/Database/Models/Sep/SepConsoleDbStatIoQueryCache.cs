/*
 * Holds the six query IO values as plain properties, and Create builds a SepConsoleDbStatIoQuery
 * from them.
 */
using System;
using Realms;
using PropertyChanged;

namespace Diag.Database.Models.Sep
{
    /// <inheritdoc />
    public sealed class SepConsoleDbStatIoQueryCache : IRealmObjectCache
    {
        public String TotalIo { get; set; }

        public String AverageIo { get; set; }

        public String ExecutionCount { get; set; }

        public String AverageDuration { get; set; }

        public String SqlText { get; set; }

        public String DatabaseName { get; set; }

        /// <inheritdoc />
        public RealmObject Create()
        {
            // The result is unmanaged, so the setters fill backing fields and raise
            // PropertyChanged. A caller must still add it to a Realm to store it.
            return new Database.Models.Sep.SepConsoleDbStatIoQuery { TotalIo = TotalIo, AverageIo = AverageIo, ExecutionCount = ExecutionCount, AverageDuration = AverageDuration, SqlText = SqlText, DatabaseName = DatabaseName };
        }
    }
}
