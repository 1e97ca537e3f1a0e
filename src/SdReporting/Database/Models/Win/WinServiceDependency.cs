using System;
using PropertyChanged;
using Realms;

#nullable enable

namespace Diag.Database.Models.Win
{
    /// <summary>
    /// Dependency between two Windows services
    /// </summary>
    [Preserve(AllMembers = true)]
    public sealed class WinServiceDependency : RealmObject
    {

        /// <summary>
        /// Type
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// Dependent Service - Depends on
            /// </summary>
            DependsOn = 0,

            /// <summary>
            /// Dependent Service - Used by
            /// </summary>
            UsedBy = 1
        }

        /// <summary>
        /// Service
        /// </summary>
        [DoNotNotify]
        public string Service { get; set; }

        /// <summary>
        /// Dependent
        /// </summary>
        [DoNotNotify]
        public string Dependent { get; set; }

        /// <summary>
        /// Type
        /// </summary>
        [DoNotNotify]
        public int TypeOfI { get; set; }

        /// <summary>
        /// Text form of the dependency type, kept beside the integer in TypeOfI so reports can show
        /// it without mapping the enum again.
        /// </summary>
        [DoNotNotify]
        public string TypeOf { get; set; }

        /// <summary>
        /// Parameterless constructor that Realm uses when it builds objects it reads back from the
        /// database.
        /// </summary>
        public WinServiceDependency()
        {
            return;
        }
    }
}
