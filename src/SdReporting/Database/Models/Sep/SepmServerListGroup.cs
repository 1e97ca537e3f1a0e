namespace Diag.Database.Models.Sep
{
    using Realms;

    /// <summary>
    /// Server list - Group <overview>
    /// A SEPM Group containing multiple ServerListEntry with same priority
    /// </overview>
    public sealed class SepmServerListGroup : RealmObject
    {
        /// <summary>
        /// ListId <Value>
        /// Serverlist databse ID required for entries referring to parents
        /// ClientInfo.cpp:         transitions << QPair<int, ServerListGroup>(ServerListGroup::Lookup(serverlist, query.value(0).toULongLong()), query.value(1).toULongLong());
        /// </Value>
        /// </summary>
        [Preserve]
        public string Id { get; set; }

        /// <summary>
        /// Name of the endpoint group <Value>
        /// Eg "Default Management Server List"
        /// </Value>
        /// </summary>
        [Preserve]
        public string Name { get; set; }

        /// <summary>
        /// DomainId <Value>
        /// Entry may not have a domain - default value is 512
        /// </Value>
        /// </summary>
        [Preserve]
        public string DomainId { get; set; }

        /// <summary>
        /// Status of the enable visibility configuration switch from protocol policy <Rule>
        /// PolicyRelated.cpp: // Visibility is enabled when values are 3,4,5,6. Int value used by parser is 3
        /// </Rule>
        /// </summary>
        [Preserve]
        public int DomainEnable { get; set; }

        /// <summary>
        /// Group CommSecurity status <Value>
        /// Used by protocol parser part of the SOS communication during client registration
        /// </Value>
        /// </summary>
        [Preserve]
        public string CommSecurity { get; set; }

        /// <summary>
        /// VerifyHttpsUrlName
        /// </summary>
        [Preserve]
        public string VerifyHttpsUrlName { get; set; }

        }
}
