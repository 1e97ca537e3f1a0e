namespace Diag.Database.Models.Sep
{
    using Realms;

    /// <summary>
    /// SEPM Exceptions, URLs <overview>
    /// Will store exception resembling a URL blocking
    /// </overview>
    public sealed class SepmCeUrl : RealmObject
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
        /// SRA Action <Value>
        /// 0x00=None,0x01=BlockURL
        /// </Value>
        /// </summary>
        [Preserve]
        public string Action { get; set; }

        /// <summary>
        /// Parsed Frriendly Host Protocol name <Value>
        /// Http or Https but could also be ftp
        /// </Value>
        /// </summary>
        [Preserve]
        public string Protocol { get; set; }

        /// <summary>
        /// Parsed Host name <Value>
        /// Eg "  bing.com :80"
        /// </Value>
        /// </summary>
        [Preserve]
        public string Host { get; set; }
        }
}
