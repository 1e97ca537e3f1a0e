/*
 * Holds the seven long-running query values as plain properties, and Create builds a
 * SepConsoleDbStatLongRunningQuery from them.
 */
using System;
using Realms;
using PropertyChanged;

namespace Diag.Database.Models.Sep
{
    /// <inheritdoc />
    public sealed class SepConsoleDbStatLongRunningQueryCache : IRealmObjectCache
    {
        public String TotalDuration { get; set; }

        public String CPU { get; set; }

        public String Waiting { get; set; }

        public String ExecutionCount { get; set; }

        public String AverageDuration { get; set; }

        public String SqlText { get; set; }

        public String DatabaseName { get; set; }

        /// <inheritdoc />
        public RealmObject Create()
        {
            // The object returned is unmanaged: setters fill its fields and raise PropertyChanged,
            // and it reaches storage only when a caller adds it.
            return new Database.Models.Sep.SepConsoleDbStatLongRunningQuery { TotalDuration = TotalDuration, CPU = CPU, Waiting = Waiting, ExecutionCount = ExecutionCount, AverageDuration = AverageDuration, SqlText = SqlText, DatabaseName = DatabaseName };
        }
    }
}
