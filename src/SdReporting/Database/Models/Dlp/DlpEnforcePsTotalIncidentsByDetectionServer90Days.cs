/*
 * Defines Realm-persisted record types for DLP Enforce report results. Most of them are paired
 * with a plain cache class that implements IRealmObjectCache. A cache object is filled with values
 * first. Its Create method then copies every property into a fresh RealmObject of the matching
 * model type, and the caller still has to add that object to a realm to store it. No state is
 * shared between instances, and each Create call builds a new object with the new operator.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;
using PropertyChanged;
using Realms;

/***************************************************************************/
namespace Diag.Database.Models.Dlp
{
    /// <summary>
    /// Preserve(AllMembers = true) keeps the class and its members from being stripped by the
    /// linker, so the persisted properties still exist in trimmed builds.
    /// </summary>
    [Preserve(AllMembers = true)]
    public sealed class DlpEnforcePsTotalIncidentsByDetectionServer90Days : RealmObject
    {
        #region Properties

        /// <summary>
        /// DoNotNotify keeps the PropertyChanged weaver from adding its own change notifications to
        /// this setter. The same attribute pair repeats on every persisted property in this file.
        /// </summary>
        [DoNotNotify]
        [Preserve]
        public string MonitorName { get; set; }

        [DoNotNotify]
        [Preserve]
        public string Host { get; set; }

        /// <summary>
        /// Realm stores a DateTimeOffset as an instant in UTC. The original offset is not kept, so
        /// values read back compare equal but show a zero offset.
        /// </summary>
        [DoNotNotify]
        [Preserve]
        public DateTimeOffset ThisDate { get; set; }

        [DoNotNotify]
        [Preserve]
        public int NumIncidents { get; set; }

        #endregion // Properties

    } // END class DlpEnforcePsTotalIncidentsByDetectionServer90Days

    /// <summary>
    /// This staging object has no Realm attributes and does not derive from RealmObject, so it can
    /// be filled without an open realm and converted later through Create.
    /// </summary>
    public sealed class DlpEnforcePsTotalIncidentsBySeverityLast30DaysCache : IRealmObjectCache
    {
        #region Properties

        public DateTimeOffset DetectionDate { get; set; }

        public int HighSeverity { get; set; }

        public int MediumSeverity { get; set; }

        public int LowSeverity { get; set; }

        public int InfoSeverity { get; set; }

        #endregion // Properties

        #region Functions

        /// <summary>
        /// Copies the five values into a new, unmanaged
        /// DlpEnforcePsTotalIncidentsBySeverityLast30Days. The ints and the DateTimeOffset are
        /// value types, so later edits to this cache do not reach the returned object.
        /// </summary>
        public RealmObject Create()
        {
            return new DlpEnforcePsTotalIncidentsBySeverityLast30Days
            {
                DetectionDate  = DetectionDate,
                HighSeverity   = HighSeverity,
                MediumSeverity = MediumSeverity,
                LowSeverity    = LowSeverity,
                InfoSeverity   = InfoSeverity
            };
        }

        #endregion // Functions

    } // END class DlpEnforcePsTotalIncidentsBySeverityLast30DaysCache

    /// <summary>
    /// Its properties match the 30-day cache one-to-one. Adding a column means changing both
    /// classes and the Create initializer, or the new value is silently left at its default.
    /// </summary>
    [Preserve(AllMembers = true)]
    public sealed class DlpEnforcePsTotalIncidentsBySeverityLast30Days : RealmObject
    {
        #region Properties

        [DoNotNotify]
        [Preserve]
        public DateTimeOffset DetectionDate { get; set; }

        [DoNotNotify]
        [Preserve]
        public int HighSeverity { get; set; }

        [DoNotNotify]
        [Preserve]
        public int MediumSeverity { get; set; }

        [DoNotNotify]
        [Preserve]
        public int LowSeverity { get; set; }

        [DoNotNotify]
        [Preserve]
        public int InfoSeverity { get; set; }

        #endregion // Properties

    } // END class DlpEnforcePsTotalIncidentsBySeverityLast30Days

    /// <summary>
    /// This has the same shape as the 30-day cache, but it is a separate type so that each report
    /// window is stored under its own Realm model.
    /// </summary>
    public sealed class DlpEnforcePsTotalIncidentsBySeverityLast90DaysCache : IRealmObjectCache
    {
        #region Properties

        public DateTimeOffset DetectionDate { get; set; }

        public int HighSeverity { get; set; }

        public int MediumSeverity { get; set; }

        public int LowSeverity { get; set; }

        public int InfoSeverity { get; set; }

        #endregion // Properties

        #region Functions

        public RealmObject Create()
        {
            // This must build the 90-day model. Returning the 30-day type here would still
            // compile, because both derive from RealmObject, but rows would land in the wrong
            // report.
            return new DlpEnforcePsTotalIncidentsBySeverityLast90Days
            {
                DetectionDate  = DetectionDate,
                HighSeverity   = HighSeverity,
                MediumSeverity = MediumSeverity,
                LowSeverity    = LowSeverity,
                InfoSeverity   = InfoSeverity
            };
        }

        #endregion // Functions

    } // END class DlpEnforcePsTotalIncidentsBySeverityLast90DaysCache

    [Preserve(AllMembers = true)]
    public sealed class DlpEnforcePsTotalIncidentsBySeverityLast90Days : RealmObject
    {
        #region Properties

        [DoNotNotify]
        [Preserve]
        public DateTimeOffset DetectionDate { get; set; }

        [DoNotNotify]
        [Preserve]
        public int HighSeverity { get; set; }

        [DoNotNotify]
        [Preserve]
        public int MediumSeverity { get; set; }

        [DoNotNotify]
        [Preserve]
        public int LowSeverity { get; set; }

        [DoNotNotify]
        [Preserve]
        public int InfoSeverity { get; set; }

        #endregion // Properties

    } // END class DlpEnforcePsTotalIncidentsBySeverityLast90Days

    /// <summary>
    /// Holds one count per row, with no date or server key. Any grouping or replacement of earlier
    /// rows is up to whoever stores the result.
    /// </summary>
    public sealed class DlpEnforcePsTotalNumberOfDetectionServersCache : IRealmObjectCache
    {
        #region Properties

        public int NumDetectionServers { get; set; }

        #endregion // Properties

        #region Functions

        public RealmObject Create()
        {
            return new DlpEnforcePsTotalNumberOfDetectionServers
            {
               NumDetectionServers = NumDetectionServers
            };
        }

        #endregion // Functions

    } // END class DlpEnforcePsTotalNumberOfDetectionServersCache

    [Preserve(AllMembers = true)]
    public sealed class DlpEnforcePsTotalNumberOfDetectionServers : RealmObject
    {
        #region Properties

        [DoNotNotify]
        [Preserve]
        public int NumDetectionServers { get; set; }

        #endregion // Properties

    } // END class DlpEnforcePsTotalNumberOfDetectionServers

    /// <summary>
    /// LastLogin is kept as a string, not a date. Whatever text the source supplies is stored
    /// verbatim, and no parsing or validation happens on the way to the model.
    /// </summary>
    public sealed class DlpEnforcePsUserCache : IRealmObjectCache
    {
        #region Properties

        public string Name { get; set; }

        public string EmailAddress { get; set; }
        
        public string Role { get; set; }

        public string LastLogin { get; set; }

        #endregion // Properties

        #region Functions

        public RealmObject Create()
        {
            // The four strings are copied by reference, which is harmless because strings are
            // immutable. A null in the cache passes through as null in the model.
            return new DlpEnforcePsUser
            {
                Name         = Name,
                EmailAddress = EmailAddress,
                Role         = Role,
                LastLogin    = LastLogin
            };
        }

        #endregion // Functions

    } // END class DlpEnforcePsUserCache

    [Preserve(AllMembers = true)]
    public sealed class DlpEnforcePsUser : RealmObject
    {
        #region Properties

        [DoNotNotify]
        [Preserve]
        public string Name { get; set; }

        [DoNotNotify]
        [Preserve]
        public string EmailAddress { get; set; }

        [DoNotNotify]
        [Preserve]
        public string Role { get; set; }

        [DoNotNotify]
        [Preserve]
        public string LastLogin { get; set; }

        #endregion // Properties

    } // END class DlpEnforcePsUser

    /// <summary>
    /// Policies and GroupMembers are single strings. Any list of policies or members is stored in
    /// whatever joined form the caller builds, and it is not split here.
    /// </summary>
    public sealed class DlpEnforcePsUserGroupCache : IRealmObjectCache
    {
        #region Properties

        public string GroupName { get; set; }

        public string Policies { get; set; }
        
        public string GroupMembers { get; set; }

        #endregion // Properties

        #region Functions

        /// <summary>
        /// The initializer maps each cache property to the model property of the same name. For
        /// example, a GroupName of "Admins" becomes GroupName "Admins" on the new
        /// DlpEnforcePsUserGroup.
        /// </summary>
        public RealmObject Create()
        {
            return new DlpEnforcePsUserGroup
            {
                GroupName    = GroupName,
                Policies     = Policies,
                GroupMembers = GroupMembers
            };
        }

        #endregion // Functions

    } // END class DlpEnforcePsUserGroupCache

    [Preserve(AllMembers = true)]
    public sealed class DlpEnforcePsUserGroup : RealmObject
    {
        #region Properties

        [DoNotNotify]
        [Preserve]
        public string GroupName { get; set; }

        [DoNotNotify]
        [Preserve]
        public string Policies { get; set; }

        [DoNotNotify]
        [Preserve]
        public string GroupMembers { get; set; }

        #endregion // Properties

    } // END class DlpEnforcePsUserGroup

    /// <summary>
    /// Carries only a monitor name, so each stored row is a bare name entry for this report.
    /// </summary>
    public sealed class DlpEnforcePsWebPreventInTrialModeCache : IRealmObjectCache
    {
        #region Properties

        public string MonitorName { get; set; }

        #endregion // Properties

        #region Functions

        public RealmObject Create()
        {
            return new DlpEnforcePsWebPreventInTrialMode
            {
                MonitorName = MonitorName
            };
        }

        #endregion // Functions

    } // END class DlpEnforcePsWebPreventInTrialModeCache

    [Preserve(AllMembers = true)]
    public sealed class DlpEnforcePsWebPreventInTrialMode : RealmObject
    {
        #region Properties

        [DoNotNotify]
        [Preserve]
        public string MonitorName { get; set; }

        #endregion // Properties

    } // END class DlpEnforcePsWebPreventInTrialMode

    /// <summary>
    /// Carries the monitor id, name, host, port, version and channel. Port is an int, so the value
    /// must be numeric before it reaches this cache.
    /// </summary>
    public sealed class DlpEnforceServerCache : IRealmObjectCache
    {
        #region Properties

        public int MonitorId { get; set; }

        public string MonitorName { get; set; }

        public string Host { get; set; }

        public int Port { get; set; }

        public string Version { get; set; }

        public string Channel { get; set; }

        #endregion // Properties

        #region Functions

        public RealmObject Create()
        {
            // All six values are copied field by field into a new DlpEnforceServer, which stays
            // unmanaged until the caller adds it to a realm.
            return new DlpEnforceServer
            {
                MonitorId   = MonitorId,
                MonitorName = MonitorName,
                Host        = Host,
                Port        = Port,
                Version     = Version,
                Channel     = Channel
            };
        }

        #endregion // Functions

    } // END class DlpEnforceServerCache

} // END namespace
