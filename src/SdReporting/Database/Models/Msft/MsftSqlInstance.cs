/*
 * Stores one SQL instance's name, edition, product name and version as a Realm object, keyed on
 * Name.
 */
using Diag.Lib;
using Realms;
using System;

namespace Diag.Database.Models.Msft
{
    [Preserve(AllMembers = true)]
    public sealed class MsftSqlInstance : RealmObject
    {
        /// <summary>
        /// As the primary key, Name cannot be shared by two stored records.
        /// </summary>
        [PrimaryKey]
        public string Name { get; set; }
        public string Edition { get; set; }
        public string EditionType { get; set; }
        public string ProductName { get; set; }
        public string SecondaryName { get; set; }
        public string Version { get; set; }
    }
}
