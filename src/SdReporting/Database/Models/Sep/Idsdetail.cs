/*
 * Defines three Realm-persisted record types: a policy, plus exception and host records that point
 * to a policy only through a string IDSPolicy value, not a Realm relationship, so they must be
 * joined by comparing strings.
 */
using Realms;

namespace Diag.Database.Models.Sep
{
    public sealed class SepmIdsPolicy : RealmObject
    {
        /// <summary>
        /// Id has no [PrimaryKey] attribute, so Realm does not enforce uniqueness here.
        /// </summary>
        public string Id { get; set; }
        public string Name { get; set; }
        public string Owner { get; set; }
        /// <summary>
        /// Shared is the only integer field; every other setting, including flags such as Enable,
        /// is stored as an unparsed string.
        /// </summary>
        public int Shared { get; set; }
        public string Creator { get; set; }
        public string Description { get; set; } 
        public string Enable { get; set; }
        public string BIDSEnable { get; set; }
        public string LockBrowserProtectionOption { get; set; }
        public string LogOnly { get; set; }
        public string FwAREnable { get; set; }
        public string DefaultAbusePeriod { get; set; }
        public string FwIDSEnable { get; set; }
        public string LockFwIDSOptions { get; set; }
        public string IPSHostExEnable { get; set; }

    }
    public sealed class SepmIdsException : RealmObject
    {
        /// <summary>
        /// Deleting a policy leaves these records in place, since the link is only text.
        /// </summary>
        public string IDSPolicy { get; set; }
        public string EventId { get; set; }
        public string PacketProcess { get; set; }

        public string LogEvent { get; set; }

    }
    public sealed class SepmIdsHost : RealmObject
    {
        public string IDSPolicy { get; set; }
        public string Kind { get; set; }
        public string IPAddress { get; set; }
        public string Start { get; set; }
        public string End { get; set; }
        public string NetAddr { get; set; }
        public string NetMask { get; set; }

    }
}
