/*
 * Persists server details as a Realm object of six string properties, each excluded from
 * PropertyChanged weaving.
 */
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Sep
{
    [Preserve(AllMembers = true)]
    public sealed class SepmServer : RealmObject
    {
        [DoNotNotify]
        public string Site { get; set; }

        [DoNotNotify]
        public string Id { get; set; }

        [DoNotNotify]
        public string Name { get; set; }

        /// <summary>
        /// CreationTime is kept as text, so ordering by it compares characters rather than points
        /// in time.
        /// </summary>
        [DoNotNotify]
        public string CreationTime { get; set; }

        [DoNotNotify]
        public string CompanySize { get; set; }

        [DoNotNotify]
        public string BackupFolderPath { get; set; }

    }
}
