using System;
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Win
{
    /// <summary>
    /// Windows security identifier with its resolved account
    /// </summary>
    [Preserve(AllMembers = true)]
    public sealed class WinSid : RealmObject
    {
        /// <summary>
        /// Sid
        /// </summary>
        [PrimaryKey]
        [DoNotNotify]
        public string Sid { get; set; }

        /// <summary>
        /// Domain
        /// </summary>
        [DoNotNotify]
        public string Domain { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        [DoNotNotify]
        public string Name { get; set; }

        /// <summary>
        /// Sid Type
        /// </summary>
        [DoNotNotify]
        public string SidTypeStr { get; set; }

        /// <summary>
        /// Realm needs a public parameterless constructor to materialise stored records.
        /// </summary>
        public WinSid()
        {
            return;
        }
    }
}
