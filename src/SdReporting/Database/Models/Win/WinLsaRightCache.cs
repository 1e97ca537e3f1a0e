/*
 * Holds a name, a description and a flag in plain properties, and Create turns them into a new
 * WinLsaRight carrying those same values.
 */
using Realms;

namespace Diag.Database.Models.Win
{
    public sealed class WinLsaRightCache : IRealmObjectCache
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsSet { get; set; }

        public RealmObject Create() => new WinLsaRight
        {
            Name = Name,
            Description = Description,
            IsSet = IsSet,
        };
    }
}
