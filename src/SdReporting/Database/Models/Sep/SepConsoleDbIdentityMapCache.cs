/*
 * Holds the seven identity map values as plain properties, and Create copies them one to one into
 * a new SepConsoleDbIdentityMap. Each call returns a fresh object, which stays outside any realm
 * until the caller adds it.
 */
using Realms;
using System;

namespace Diag.Database.Models.Sep
{
    public sealed class SepConsoleDbIdentityMapCache : IRealmObjectCache
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string DomainId { get; set; }
        public int Deleted { get; set; }
        public long TimeStampChanged { get; set; }
        public DateTimeOffset DateChanged { get; set; }

        public RealmObject Create()
        {
            return new SepConsoleDbIdentityMap
            {
                Id = Id,
                Name = Name,
                Type = Type,
                DomainId = DomainId,
                Deleted = Deleted,
                TimeStampChanged = TimeStampChanged,
                DateChanged = DateChanged
            };
        }
    }
}
