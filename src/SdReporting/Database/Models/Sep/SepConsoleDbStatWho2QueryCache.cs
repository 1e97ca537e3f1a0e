/*
 * Holds fourteen session values as plain strings, from SpId through Sql, and Create copies them
 * into a new SepConsoleDbStatWho2Query.
 */
using System;
using Realms;
using PropertyChanged;

namespace Diag.Database.Models.Sep
{
    /// <inheritdoc />
    public sealed class SepConsoleDbStatWho2QueryCache : IRealmObjectCache
    {
        public String SpId { get; set; }

        public String Status { get; set; }

        public String Login { get; set; }

        public String Hostname { get; set; }

        public String BlkBy { get; set; }

        public String DbName { get; set; }

        public String Command { get; set; }

        public String CpuTime { get; set; }

        public String DiskIO { get; set; }

        public String LastBatch { get; set; }

        public String ProgramName { get; set; }

        public String SpId1 { get; set; }

        public String RequestId { get; set; }

        public String Sql { get; set; }

        /// <inheritdoc />
        public RealmObject Create()
        {
            // Each of the fourteen properties is copied one to one onto the same-named property of
            // the new object, so nulls pass through. SpId and SpId1 are separate values and both
            // are copied.
            return new Database.Models.Sep.SepConsoleDbStatWho2Query { SpId = SpId, Status = Status, Login = Login, Hostname = Hostname, BlkBy = BlkBy, DbName = DbName, Command = Command, CpuTime = CpuTime, DiskIO = DiskIO, LastBatch = LastBatch, ProgramName = ProgramName, SpId1 = SpId1, RequestId = RequestId, Sql = Sql };
        }
    }
}
