namespace Diag.Database.Models.Sep
{
    using Realms;

    /// <summary>
    /// SEPM Domain <overview>
    /// A SEPM domain is a group of endpoints that can be protected by the same policies
    /// </overview>
    public sealed class SepmDomain : RealmObject
    {
        /// <summary>
        /// DomainId <Value>
        /// SEPM unique dentifier for a domain, falls where using a tag that isn't the domain UniqueName
        /// </Value>
        /// </summary>
        [Preserve]
        public string Id { get; set; }

        /// <summary>
        /// DomainName <Value>
        /// Can be a <enter> tag or contents of the <uniquename> tag
        /// </Value>
        /// </summary>
        [Preserve]
        public string Name { get; set; }

        /// <summary>
        /// Sort of a status released to clients if domain and protocol are enabled <rule>
        /// ParentProtocolDomain <enable><int64 type="int">0</int64></enable>
        /// ParentProtocolServer <enable><bool type="bool">false</bool></enable>
        /// </summary>
        [Preserve]
        public string Enable { get; set; }

        /// <summary>
        /// Parent company name where applicable <Value>
        /// ParentCompany <name>Diag Test Company 002 26</name>
        /// </Value>
        /// </summary>
        [Preserve]
        public string CompanyName { get; set; }
        }
}
