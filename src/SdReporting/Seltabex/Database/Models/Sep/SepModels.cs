using Diag.Database.Models.Sep;
using Diag.Database;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson;
using Realms;
using PropertyChanged;

namespace Seltabex.Database.Models.Sep
{
    #region Client Group Policies
    /// <summary>
    /// Preserve on all members keeps the property accessors from being stripped by the linker,
    /// because Realm reaches them through reflection and generated code.
    /// </summary>
    [Realms.Preserve(AllMembers = true)]
    public sealed class SepmClientGroupPolicy : RealmObject
    {
        /// <summary>
        /// Associate the Client Management Server to a Group policy.
        /// This links to SEPM Domain.  SEPM can be self signed and there can be multiple domains.  Typically there is only 1 domain.
        /// </summary>
        [DoNotNotify]
        public string DomainId { get; set; }
        /// <summary>
        /// Held as an int flag rather than a bool, so any value is stored as given.
        /// </summary>
        [DoNotNotify]
        public int DomainEnable { get; set; }

        /// <summary>
        /// From Sep_Group Table.  GroupPath is a hierarchical group structure.
        /// </summary>
        [DoNotNotify]
        public string GroupPath { get; set; }
        /// <summary>
        /// From Sep_Group Table.   Relates to Client Computers and Servers SepmCompComputer.GroupId GroupId
        /// </summary>
        [DoNotNotify]
        public string GroupId { get; set; }


        /// <summary>
        /// QDHB
        /// </summary>
        [DoNotNotify]
        public string CommunicationMode { get; set; }

        /// <summary>
        /// QHBI
        /// </summary>
        [DoNotNotify]
        public string HeartbeatInterval { get; set; }
        /// <summary>
        /// QHBR 
        /// </summary>
        [DoNotNotify]
        public string RandomizationRange { get; set; }
        /// <summary>
        /// ADOWUD
        /// </summary>
        [DoNotNotify]
        public string AppUpload { get; set; }

        /// <summary>
        /// ALGU
        /// </summary>
        [DoNotNotify]
        public string SecureCommunication { get; set; }
        /// <summary>
        /// AHEU
        /// if checked, clients can upload to all cloud management servers in the domain.  if not, clients can only use on-premises server
        /// </summary>
        [DoNotNotify]
        public string ManagementServers { get; set; }
        /// <summary>
        /// ADOERE
        /// add or delete security risk files
        /// </summary>
        [DoNotNotify]
        public string EnableReputation { get; set; }
        /// <summary>
        /// AADOERE
        /// add or delete or shared computer flagged files
        /// </summary>
        [DoNotNotify]
        public string EnableSubmissions { get; set; }
        /// <summary>
        /// Like the other submission settings, this is kept as a raw string and not parsed into a
        /// flag.
        /// </summary>
        [DoNotNotify]
        public string EnableMrCleanSubmissions { get; set; }

        [DoNotNotify]
        public string EnableAVSubmissions { get; set; }

        [DoNotNotify]
        public string EnableAVSilentSubmissions { get; set; }

        [DoNotNotify]
        public string EnableSONARBadSubmissions { get; set; }

        [DoNotNotify]
        public string EnableSONARGoodSubmissions { get; set; }
        /// <summary>
        /// AAOERL
        /// shared by groups.  this is Lock for EnableSubmissions.
        /// </summary>
        [DoNotNotify]
        public string LockEnableSubmissions { get; set; }
        /// <summary>
        /// AADRER
        /// </summary>
        [DoNotNotify]
        public string LockEnableReputation { get; set; }
        /// <summary>
        /// Stored as an identifier string with no link to a policy object, so nothing enforces that
        /// the id exists.
        /// </summary>
        [DoNotNotify]
        public string SoftwareDeployPolicyId { get; set; }

        /// <summary>
        /// The public parameterless constructor is needed by Realm to build instances when it reads
        /// objects back, and Preserve keeps it from being trimmed.
        /// </summary>
        [Preserve]
        public SepmClientGroupPolicy() : base()
        {
        }
    }
    #endregion

    #region Location Policys
    /// <summary>
    /// There is one record per group and location, so several records can share a GroupId and
    /// differ by LocationName.
    /// </summary>
    [Realms.Preserve(AllMembers = true)]
    public sealed class SepmClientGroupLocationPolicy : RealmObject
    {
        /// <summary>
        /// Associate the Client Management Server to a Group policy.
        /// This links to SEPM Domain.  SEPM can be self signed and there can be multiple domains.  Typically there is only 1 domain.
        /// </summary>
        [DoNotNotify]
        public string DomainId { get; set; }
        /// <summary>
        /// Held as an int flag rather than a bool, so any value is stored as given.
        /// </summary>
        [DoNotNotify]
        public int DomainEnable { get; set; }

        /// <summary>
        /// From Sep_Group Table.  GroupPath is a hierarchical group structure.
        /// </summary>
        [DoNotNotify]
        public string GroupPath { get; set; }
        /// <summary>
        /// From Sep_Group Table.   Relates to Client Computers and Servers SepmCompComputer.GroupId GroupId
        /// </summary>
        [DoNotNotify]
        public string GroupId { get; set; }
        /// <summary>
        /// QDHB: AHEU: <LocationsOverrides><LocationName> Onpremises
        /// From “Data\Groups\Group\Locations\Locationsettings\Location”
        /// </summary>
        [DoNotNotify]
        public string LocationName { get; set; }

        /// <summary>
        /// From “Data\Groups\Group\Locations\Locationsettings”
        /// </summary>
        [DoNotNotify]
        public string AVPolicyId { get; set; }
        /// <summary>
        /// From “Data\Groups\Group\Locations\Locationsettings”
        /// </summary>
        [DoNotNotify]
        public string FWPolicyId { get; set; }
        /// <summary>
        /// From “Data\Groups\Group\Locations\Locationsettings”
        /// </summary>
        [DoNotNotify]
        public string IPSPolicyId { get; set; }
        /// <summary>
        /// From “Data\Groups\Group\Locations\Locationsettings”
        /// </summary>
        [DoNotNotify]
        public string OpAppProtectionPolicyId { get; set; }
        /// <summary>
        /// From “Data\Groups\Group\Locations\Locationsettings”
        /// </summary>
        [DoNotNotify]
        public string LUPolicyId { get; set; }
        /// <summary>
        /// From “Data\Groups\Group\Locations\Locationsettings” 
        /// </summary>
        [DoNotNotify]
        public string PolicyOverrideId { get; set; }

        /// <summary>
        /// The parameterless constructor must stay public and preserved so Realm can build
        /// instances when it reads this class back.
        /// </summary>
        [Preserve]
        public SepmClientGroupLocationPolicy() : base()
        {
        }
    }
    #endregion

    #region Technologies Against Proactive Threats
    /// <summary>
    /// Plain cache object rather than a RealmObject, so it can be filled outside a realm; Create
    /// copies every field into a new SepConsoleProactiveSvcTechStatus that the caller then adds to
    /// the realm.
    /// </summary>
    public sealed class SepConsoleProactiveSvcTechStatusCache : IRealmObjectCache
    {
        public string Technology { get; set; }
        /// <summary>
        /// Enabled, Disabled and NotApplicable are copied as given; nothing here checks that they
        /// add up to Total.
        /// </summary>
        public int Enabled { get; set; }
        public int Disabled { get; set; }
        public int NotApplicable { get; set; }
        public int Total { get; set; }
        public int Weight { get; set; }
        /// <summary>
        /// Defaults to zero, so a cache whose Score is never set stores a zero score rather than
        /// leaving it undetermined.
        /// </summary>
        public double Score { get; set; } = 0;

        /// <summary>
        /// Returns a new unmanaged object on each call, so calling it twice and adding both results
        /// stores two records with the same Technology.
        /// </summary>
        public RealmObject Create()
        {
            return new SepConsoleProactiveSvcTechStatus()
            {
                Technology = Technology,
                Enabled = Enabled,
                Disabled = Disabled,
                NotApplicable = NotApplicable,
                Total = Total,
                Weight = Weight,
                Score = Score
            };
        }
    }
    #endregion
}
