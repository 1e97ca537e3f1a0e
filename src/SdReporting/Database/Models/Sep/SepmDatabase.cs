/*
 * Persists one set of database details as a Realm object whose ten properties are all plain
 * strings, each marked so the PropertyChanged weaver raises no change notifications for it.
 */
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Sep
{
    /// <summary>
    /// Keeps all members from being stripped by the linker, since Realm reads and writes them at
    /// run time.
    /// </summary>
    [Preserve(AllMembers = true)]
    public sealed class SepmDatabase : RealmObject
    {
        [DoNotNotify]
        public string Site { get; set; }

        [DoNotNotify]
        public string Id { get; set; }

        [DoNotNotify]
        public string Name { get; set; }

        [DoNotNotify]
        public string ServerAddress { get; set; }

        [DoNotNotify]
        public string ProductName { get; set; }

        [DoNotNotify]
        public string ProductVersion { get; set; }

        [DoNotNotify]
        public string InstanceId { get; set; }

        [DoNotNotify]
        public string OperatorUserName { get; set; }

        [DoNotNotify]
        public string AuthenticationType { get; set; }

        [DoNotNotify]
        public string DatabaseType { get; set; }
    }
}
