/*
 * Defines storage shapes for DLP report data kept in a Realm database. Most types come in pairs: a
 * plain class implementing IRealmObjectCache that holds values in memory, and a RealmObject
 * subclass with the same properties. Each cache's Create copies every property one-for-one into a
 * newly constructed Realm object and returns it as a RealmObject. Create does not store that
 * object anywhere. The persisted classes carry no logic of their own.
 */
using PropertyChanged;
using Realms;
using System;

namespace Diag.Database.Models.Dlp
{
    /// <summary>
    /// Preserve with AllMembers keeps every property of this persisted type from being stripped by
    /// a linker, since Realm reaches the properties at runtime rather than through direct calls.
    /// </summary>
    [Preserve(AllMembers = true)]
    public sealed class DlpEnforcePsPoliciesAssignedToSpecificServers : RealmObject
    {
        /// <summary>
        /// DoNotNotify tells the PropertyChanged weaver not to inject change notifications for this
        /// property, so the setter stays a plain Realm-backed property.
        /// </summary>
        [DoNotNotify]
        public string MonitorName { get; set; }

        [DoNotNotify]
        public string PolicyGroupName { get; set; }
    }

    /// <summary>
    /// This type has no Realm persistence of its own; it only buffers values until Create builds
    /// the persisted counterpart. Persisted types such as the one above may have no cache partner
    /// here.
    /// </summary>
    public sealed class DlpEnforcePsPoliciesViolatedLast30DaysCache : IRealmObjectCache
    {
        public string Policy { get; set; }
        public int NumIncidents { get; set; }

        /// <summary>
        /// NumIncidents is copied as is, so a default of 0 reaches the stored row unless it was set
        /// first.
        /// </summary>
        public RealmObject Create()
            => new DlpEnforcePsPoliciesViolatedLast30Days()
            {
                Policy = Policy,
                NumIncidents = NumIncidents
            };
    }
    [Preserve(AllMembers = true)]
    public sealed class DlpEnforcePsPoliciesViolatedLast30Days : RealmObject
    {
        [DoNotNotify]
        public string Policy { get; set; }

        [DoNotNotify]
        public int NumIncidents { get; set; }
    }

    /// <summary>
    /// Unlike the auditing pair below, this pair keeps Time as a DateTimeOffset rather than text.
    /// </summary>
    public sealed class DlpEnforcePsPolicyAuditHistoryCache : IRealmObjectCache
    {
        public DateTimeOffset Time { get; set; }
        public string IpAddress { get; set; }
        public string Username { get; set; }
        public string Action { get; set; }
        public string Detail { get; set; }

        public RealmObject Create()
            => new DlpEnforcePsPolicyAuditHistory()
            {
                Time = Time,
                IpAddress = IpAddress,
                Username = Username,
                Action = Action,
                Detail = Detail
            };
    }
    [Preserve(AllMembers = true)]
    public sealed class DlpEnforcePsPolicyAuditHistory : RealmObject
    {
        [DoNotNotify]
        public DateTimeOffset Time { get; set; }

        [DoNotNotify]
        public string IpAddress { get; set; }

        [DoNotNotify]
        public string Username { get; set; }

        [DoNotNotify]
        public string Action { get; set; }

        [DoNotNotify]
        public string Detail { get; set; }
    }

    /// <summary>
    /// Time here is a string and is copied verbatim, with no parsing or validation before it is
    /// stored.
    /// </summary>
    public sealed class DlpEnforcePsPolicyAuditingCache : IRealmObjectCache
    {
        public string Time { get; set; }
        public string Username { get; set; }
        public string Action { get; set; }
        public string Entity { get; set; }
        public string Detail { get; set; }

        /// <summary>
        /// Entity is carried over along with the other fields; a null string stays null in the new
        /// object.
        /// </summary>
        public RealmObject Create()
            => new DlpEnforcePsPolicyAuditing()
            {
                Time = Time,
                Username = Username,
                Action = Action,
                Entity = Entity,
                Detail = Detail,
            };
    }
    [Preserve(AllMembers = true)]
    public sealed class DlpEnforcePsPolicyAuditing : RealmObject
    {
        [DoNotNotify]
        public string Time { get; set; }

        [DoNotNotify]
        public string Username { get; set; }

        [DoNotNotify]
        public string Action { get; set; }

        [DoNotNotify]
        public string Entity { get; set; }

        [DoNotNotify]
        public string Detail { get; set; }
    }

    /// <summary>
    /// PolicyGroupId is a plain int with no key attribute, so nothing in these classes prevents two
    /// rows with the same id.
    /// </summary>
    public sealed class DlpEnforcePsPolicyGroupCache : IRealmObjectCache
    {
        public int PolicyGroupId { get; set; }
        public string PolicyGroupName { get; set; }
        public string Description { get; set; }

        public RealmObject Create()
            => new DlpEnforcePsPolicyGroup()
            {
                PolicyGroupId = PolicyGroupId,
                PolicyGroupName = PolicyGroupName,
                Description = Description,
            };
    }
    [Preserve(AllMembers = true)]
    public sealed class DlpEnforcePsPolicyGroup : RealmObject
    {
        [DoNotNotify]
        public int PolicyGroupId { get; set; }

        [DoNotNotify]
        public string PolicyGroupName { get; set; }

        [DoNotNotify]
        public string Description { get; set; }
    }

    public sealed class DlpEnforcePsPolicyListCache : IRealmObjectCache
    {
        public string PolicyGroupName { get; set; }
        public string PolicyName { get; set; }
        public string ActiveStatus { get; set; }
        /// <summary>
        /// ActiveStatus and AllMonitorsFlag are kept as raw text; any meaning of their values is
        /// left to the code that reads them.
        /// </summary>
        public string AllMonitorsFlag { get; set; }

        public RealmObject Create()
            => new DlpEnforcePsPolicyList()
            {
                PolicyGroupName = PolicyGroupName,
                PolicyName = PolicyName,
                ActiveStatus = ActiveStatus,
                AllMonitorsFlag = AllMonitorsFlag,
            };
    }
    [Preserve(AllMembers = true)]
    public sealed class DlpEnforcePsPolicyList : RealmObject
    {
        [DoNotNotify]
        public string PolicyGroupName { get; set; }

        [DoNotNotify]
        public string PolicyName { get; set; }

        [DoNotNotify]
        public string ActiveStatus { get; set; }

        [DoNotNotify]
        public string AllMonitorsFlag { get; set; }
    }

    /// <summary>
    /// Each property is copied as is, so ResponseRuleOrder keeps whatever number was set before
    /// Create runs.
    /// </summary>
    public sealed class DlpEnforcePsResponseRuleDetailCache : IRealmObjectCache
    {
        public int ResponseRuleId { get; set; }
        public string ResponseRuleName { get; set; }
        public string PolicyName { get; set; }
        public string Type { get; set; }
        public string Description { get; set; }
        public int ResponseRuleOrder { get; set; }

        /// <summary>
        /// Create builds a new DlpEnforcePsResponseRuleDetail each time it is called, so two calls
        /// on the same cache give two separate objects.
        /// </summary>
        public RealmObject Create()
            => new DlpEnforcePsResponseRuleDetail()
            {
                ResponseRuleId = ResponseRuleId,
                ResponseRuleName = ResponseRuleName,
                PolicyName = PolicyName,
                Type = Type,
                Description = Description,
                ResponseRuleOrder = ResponseRuleOrder
            };
    }
}
