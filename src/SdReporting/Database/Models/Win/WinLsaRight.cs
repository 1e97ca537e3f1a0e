/*
 * Realm-stored record of a named right, its description and whether it is set.
 */
using Realms;

namespace Diag.Database.Models.Win
{
    public sealed class WinLsaRight : RealmObject
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsSet { get; set; }
    }
}
