/*
 * Pairs a plain holder of module fields with the Realm object it becomes: Create copies all four
 * values into a new WinProcessModule, which stays unmanaged until added to a realm.
 */
using Realms;

namespace Diag.Database.Models.Win {
    public sealed class WinProcessModuleCache : IRealmObjectCache {
        [Indexed]
        public long ProcessId { get; set; }
        public string Name { get; set; }
        public string File { get; set; }
        public string FileId { get; set; }

        public RealmObject Create() {
            return new WinProcessModule() {
                ProcessId = ProcessId,
                Name = Name,
                File = File,
                FileId = FileId
            };
        }
    }

    public sealed class WinProcessModule : RealmObject {
        /// <summary>
        /// Indexed so queries that filter modules by ProcessId can avoid a full scan.
        /// </summary>
        [Indexed]
        public long ProcessId { get; set; }
        public string Name { get; set; }
        public string File { get; set; }
        public string FileId { get; set; }
    }
}
