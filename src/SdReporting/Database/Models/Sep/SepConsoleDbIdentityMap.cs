/*
 * Persisted realm record for one identity map entry. DoNotNotify on each property stops the
 * property-change weaver from adding notification code, and Preserve keeps the members from being
 * stripped. No primary key is declared.
 */
using PropertyChanged;
using Realms;
using System;

namespace Diag.Database.Models.Sep
{
    [Preserve(AllMembers = true)]
    public sealed class SepConsoleDbIdentityMap : RealmObject
    {
        [DoNotNotify]
        public string Id { get; set; }

        [DoNotNotify]
        public string Name { get; set; }

        [DoNotNotify]
        public string Type { get; set; }

        [DoNotNotify]
        public string DomainId { get; set; }

        [DoNotNotify]
        public int Deleted { get; set; }

        [DoNotNotify]
        public long TimeStampChanged { get; set; }

        [DoNotNotify]
        public DateTimeOffset DateChanged { get; set; }
    }
}
