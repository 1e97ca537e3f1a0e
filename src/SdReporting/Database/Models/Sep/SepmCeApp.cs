namespace Diag.Database.Models.Sep
{
    using Realms;

    /// <summary>
    /// SEPM Exceptions, Applications <overview>
    /// Excerpt of Application and Device Control policy export
    /// </overview>
    public sealed class SepmCeApp : RealmObject
    {
        /// <summary>
        /// Exception PolicyOverride <Value>
        /// "PolicyOverride" XML Node on exception
        /// Values are: 0x00=Disable, 0x01=Enable
        /// </Value>
        /// </summary>
        [Preserve]
        public string PolicyOverride { get; set; }

        /// <summary>
        /// AT Action, 0x01=Kill, 0x02=Quarantine <Value>
        /// </Value>
        /// </summary>
        [Preserve]
        public string Action { get; set; }

        /// <summary>
        /// Parsed VDB Variable <Value>
        /// Hash or filepath if applicaile
        /// </Value>
        /// </summary>
        [Preserve]
        public string PrefixVariable { get; set; }

        /// <summary>
        /// Parsed Application Blocking name <Value>
        /// Eg 'XYZ.exe' or 'Any'
        /// </Value>
        /// </summary>
        [Preserve]
        public string ApplicationName { get; set; }
        }
}
