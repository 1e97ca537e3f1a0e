/*
 * Holds one row of text columns in a Realm database. Every property is a string, so
 * numeric-looking values keep whatever text they were given, and with no primary key declared,
 * identical rows can coexist.
 */
using Realms;

namespace Diag.Database.Models.Sep
{
    [Preserve(AllMembers = true)]
    public sealed class SepConsoleDbStatWho2Query : RealmObject
    {
        /// <summary>
        /// Realm builds instances through this parameterless constructor, and Preserve keeps the
        /// linker from stripping it.
        /// </summary>
        [Preserve]
        public SepConsoleDbStatWho2Query() { }

		public string SpId { get; set; }

		public string Status { get; set; }

		public string Login { get; set; }

		public string Hostname { get; set; }

		public string BlkBy { get; set; }

		public string DbName { get; set; }

		public string Command { get; set; }

		public string CpuTime { get; set; }

		public string DiskIO { get; set; }

		public string LastBatch { get; set; }

		public string ProgramName { get; set; }
		
		public string SpId1 { get; set; }
		
		public string RequestId { get; set; }
		
		public string Sql { get; set; }
	}
	
}
