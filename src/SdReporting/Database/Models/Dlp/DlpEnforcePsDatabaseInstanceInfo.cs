#pragma warning disable CS8019
using System.Text.Json.Serialization;
using Diag.Database.Attributes;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using Realms;

namespace Diag.Database.Models.Dlp
{
    /// <summary>
    ///     Description of  DlpEnforcePsDatabaseInstanceInfo.
    /// </summary>
    [Preserve(AllMembers = true)]
    [RealmMetadata(GenerateHelper = true)]
    public sealed partial class DlpEnforcePsDatabaseInstanceInfo : RealmObject
    {

        /// <summary>
        /// DatabaseName
        /// </summary>
        [PreserveSource(Internal = true)]
        [PropertyChanged.DoNotNotify]
        [Preserve]
        public string DatabaseName { get; set; }

        /// <summary>
        /// HostName
        /// </summary>
        [PreserveSource(Internal = true)]
        [PropertyChanged.DoNotNotify]
        [Preserve]
        public string HostName { get; set; }

        /// <summary>
        /// Version
        /// </summary>
        [PreserveSource(Internal = true)]
        [PropertyChanged.DoNotNotify]
        [Preserve]
        public string Version { get; set; }

        /// <summary>
        /// InstanceName
        /// </summary>
        [PreserveSource(Internal = true)]
        [PropertyChanged.DoNotNotify]
        [Preserve]
        public string InstanceName { get; set; }

        /// <summary>
        /// InstanceStartTime
        /// </summary>
        [PreserveSource(Internal = true)]
        [PropertyChanged.DoNotNotify]
        [Preserve]
        public string InstanceStartTime { get; set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="DlpEnforcePsDatabaseInstanceInfo" /> class.
        /// </summary>
        [Preserve]
        public DlpEnforcePsDatabaseInstanceInfo()
        {
            // This runs the optional OnInitialized hook, and the call has no effect unless another
            // part implements it. Any implementation would run before the object initializer in
            // Create assigns a property.
            OnInitialized();
        }

        /// <summary>
        /// Called when initialized.
        /// </summary>
        partial void OnInitialized();

    }

    /// <summary>
    /// Represents a DlpEnforcePsDatabaseInstanceInfoCache object
    /// </summary>
    public sealed class DlpEnforcePsDatabaseInstanceInfoCache : IRealmObjectCache
    {
        /// <summary>
        /// Gets or sets the DatabaseName value
        /// </summary>
        public string DatabaseName { get; set; }
        /// <summary>
        /// Gets or sets the HostName value
        /// </summary>
        public string HostName { get; set; }
        /// <summary>
        /// Gets or sets the Version value
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// Gets or sets the InstanceName value
        /// </summary>
        public string InstanceName { get; set; }
        /// <summary>
        /// Gets or sets the InstanceStartTime value
        /// </summary>
        public string InstanceStartTime { get; set; }

        /// <summary>
        /// Create a new instance of the DlpEnforcePsDatabaseInstanceInfo model
        /// </summary>
        public RealmObject Create()
        {
            // Builds a new, unmanaged object from the cache, which is not stored until the caller
            // adds it to a realm. All five fields are strings copied as they are, so a null or
            // empty InstanceStartTime stays null or empty and is never parsed as a time.
            return new DlpEnforcePsDatabaseInstanceInfo
            {
                DatabaseName = DatabaseName,
                HostName = HostName,
                Version = Version,
                InstanceName = InstanceName,
                InstanceStartTime = InstanceStartTime,
            };
        }


    }
}
