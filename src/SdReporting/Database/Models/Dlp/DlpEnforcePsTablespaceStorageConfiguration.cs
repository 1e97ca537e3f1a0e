/*
 * Stores tablespace storage settings through a pair of classes: a plain holder with ten properties
 * and a Realm-persisted record with the same ten. Create on the holder is the only link between
 * them and builds a new record with each value copied one for one. No conversion or validation
 * happens, so null strings and any integer values pass through unchanged.
 */
using Realms;

namespace Diag.Database.Models.Dlp
{
    public sealed class DlpEnforcePsTablespaceStorageConfigurationCache : IRealmObjectCache
    {
        public string Tablespace { get; set; }
        public int InitKb { get; set; }
        public int NextKb { get; set; }
        public int PercentIncrease { get; set; }
        public int MinExtents { get; set; }
        /// <summary>
        /// Typed as a string, unlike the integer size and extent counts around it.
        /// </summary>
        public string MaxExtents { get; set; }
        public string Contents { get; set; }
        public string AllocationType { get; set; }
        public string Logging { get; set; }
        public string ExtentManagement { get; set; }

        public RealmObject Create()
        {
            return new DlpEnforcePsTablespaceStorageConfiguration()
            {
                Tablespace = Tablespace,
                InitKb = InitKb,
                NextKb = NextKb,
                PercentIncrease = PercentIncrease,
                MinExtents = MinExtents,
                MaxExtents = MaxExtents,
                Contents = Contents,
                AllocationType = AllocationType,
                Logging = Logging,
                ExtentManagement = ExtentManagement
            };
        }
    }

    /// <summary>
    /// Realm maps each property to a stored column of the matching type.
    /// </summary>
    public sealed class DlpEnforcePsTablespaceStorageConfiguration : RealmObject
    {
        public string Tablespace { get; set; }

        public int InitKb { get; set; }

        public int NextKb { get; set; }

        public int PercentIncrease { get; set; }

        public int MinExtents { get; set; }

        public string MaxExtents { get; set; }

        public string Contents { get; set; }

        public string AllocationType { get; set; }

        public string Logging { get; set; }

        public string ExtentManagement { get; set; }
    }
}
