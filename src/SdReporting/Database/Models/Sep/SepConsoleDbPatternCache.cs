/*
 * Plain holder for pattern values, and Create copies them into a new SepConsoleDbPattern. Because
 * PatternIdx is that type's primary key, adding two created objects with the same PatternIdx to
 * one realm conflicts.
 */
using Realms;

namespace Diag.Database.Models.Sep
{
    public sealed class SepConsoleDbPatternCache : IRealmObjectCache
    {
        [PrimaryKey]
        public string PatternIdx { get; set; }

        [Indexed]
        public string PatternType { get; set; }

        [Indexed]
        public string Version { get; set; }

        public RealmObject Create()
        {
            return new SepConsoleDbPattern
            {
                PatternIdx = PatternIdx,
                PatternType = PatternType,
                Version = Version
            };
        }
    }
}
