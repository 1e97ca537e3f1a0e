/*
 * Pairs a plain holder for a hardware class with its Realm record, which is keyed by Guid.
 */
using System;
using Realms;

namespace Diag.Database.Models.Win
{
    public sealed class WinHwClassCache : IRealmObjectCache
    {
        public string Guid { get; set; }
        public string Name { get; set; }

        public RealmObject Create()
        {
            return new WinHwClass() { Guid = Guid, Name = Name };
        }
    }

    public sealed class WinHwClass : RealmObject
    {
        /// <summary>
        /// Adding a second record with an existing Guid fails unless the add updates it.
        /// </summary>
        [PrimaryKey]
        public string Guid { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Returns an unmanaged copy that stays readable after its realm closes.
        /// </summary>
        public WinHwClass Clone()
        {
            return new WinHwClass() { Guid = Guid, Name = Name };
        }
    }
}
