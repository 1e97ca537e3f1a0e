/*
 * Captures one version entry. WinDotNetCache holds the values while they are gathered, and Create
 * copies all five into a new WinDotNet RealmObject, which stays standalone until a caller adds it
 * to a realm.
 */
using System;
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Win
{
    public sealed class WinDotNetCache : IRealmObjectCache
    {
        #region Props
        public string Type { get; set; }
        public int Release { get; set; }
        public string Version { get; set; }
        public float MajorVersionAsFloat { get; set; }
        public string MajorVersion { get; set; }
        #endregion

        /// <summary>
        ///     Creates a realm object from the current data.
        /// </summary>
        public RealmObject Create( )
        {
            // No version field is derived from another here. If only MajorVersion is set to "4",
            // MajorVersionAsFloat keeps its float default of 0 in the created object.
            return new WinDotNet
            {
                Type = Type,
                Release = Release,
                Version = Version,
                MajorVersionAsFloat = MajorVersionAsFloat,
                MajorVersion = MajorVersion,
            };
        }
    }

    [Preserve( AllMembers = true )]
    public sealed class WinDotNet : RealmObject
    {
        #region Props
        [DoNotNotify, Preserve]
        public string Type { get; set; }

        [DoNotNotify, Preserve]
        public int Release { get; set; }

        [DoNotNotify, Preserve]
        public string Version { get; set; }

        [DoNotNotify, Preserve]
        public float MajorVersionAsFloat { get; set; }

        [DoNotNotify, Preserve]
        public string MajorVersion { get; set; }
        #endregion
    }
}
