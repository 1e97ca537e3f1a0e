/*
 * Holds one row of per-query CPU statistics as a plain cache object and turns it into a Realm
 * object for storage. Create copies all seven values into a new, unmanaged SepConsoleDbStatCpu,
 * which is stored only once a caller adds it to a realm.
 */
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Sep
{
    public sealed class SepConsoleDbStatCpuCache : IRealmObjectCache
    {


        /// <summary>
        /// Decimal values keep their exact digits through the copy, and an unset one stays at zero.
        /// </summary>
        public decimal CpuPercent { get; set; } = default!;
        public decimal CpuTimeAverage { get; set; } = default!;
        public decimal CpuTimeTotal { get; set; } = default!;
        public decimal CpuTimeWaiting { get; set; } = default!;
        public string DatabaseName { get; set; } = default!;
        public long ExecutionCount { get; set; } = default!;
        public string Sql { get; set; } = default!;

        /// <summary>
        /// Each call returns a new object, so one filled-in cache can produce several independent
        /// rows.
        /// </summary>
        public RealmObject Create() => new SepConsoleDbStatCpu
        {
            CpuPercent = this.CpuPercent,
            CpuTimeAverage = this.CpuTimeAverage,
            CpuTimeTotal = this.CpuTimeTotal,
            CpuTimeWaiting = this.CpuTimeWaiting,
            DatabaseName = this.DatabaseName,
            ExecutionCount = this.ExecutionCount,
            Sql = this.Sql,
        };

    }

    /// <summary>
    /// No property is a primary key, so identical statistics added twice are stored as two rows.
    /// </summary>
    [Preserve(AllMembers = true)]
    public sealed class SepConsoleDbStatCpu : RealmObject
    {
        [Preserve]
        public SepConsoleDbStatCpu() { }
        [Preserve]
        public decimal CpuPercent { get; set; }
        [Preserve]
        public decimal CpuTimeAverage { get; set; }
        [Preserve]
        public decimal CpuTimeTotal { get; set; }
        [Preserve]
        public decimal CpuTimeWaiting { get; set; }
        [Preserve]
        public string DatabaseName { get; set; }
        [Preserve]
        public long ExecutionCount { get; set; }
        [Preserve]
        public string Sql { get; set; }
    }

}
