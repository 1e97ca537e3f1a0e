#pragma warning disable CS8019
using System.Text.Json.Serialization;
using Diag.Database.Attributes;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using Realms;

namespace Diag.Database.Models.Dlp
{
    /// <summary>
    ///     Description of  DlpEnforcePsCustomDataIdentifier.
    /// </summary>
    [Preserve(AllMembers = true)]
    [RealmMetadata(GenerateHelper = true)]
    public sealed partial class DlpEnforcePsCustomDataIdentifier : RealmObject
    {

        /// <summary>
        /// DataIdentifierId
        /// </summary>
        [PreserveSource(Internal = true)]
        [PropertyChanged.DoNotNotify]
        [Preserve]
        public int DataIdentifierId { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        [PreserveSource(Internal = true)]
        [PropertyChanged.DoNotNotify]
        [Preserve]
        public string Name { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        [PreserveSource(Internal = true)]
        [PropertyChanged.DoNotNotify]
        [Preserve]
        public int Description { get; set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="DlpEnforcePsCustomDataIdentifier" /> class.
        /// </summary>
        [Preserve]
        public DlpEnforcePsCustomDataIdentifier()
        {
            // If no other part of this partial class implements OnInitialized, this call does
            // nothing. An implementation would run for every new instance, including those made by
            // the cache's Create.
            OnInitialized();
        }

        /// <summary>
        /// Called when initialized.
        /// </summary>
        partial void OnInitialized();

    }

    /// <summary>
    /// Represents a DlpEnforcePsCustomDataIdentifierCache object
    /// </summary>
    public sealed class DlpEnforcePsCustomDataIdentifierCache : IRealmObjectCache
    {
        /// <summary>
        /// Gets or sets the DataIdentifierId value
        /// </summary>
        public int DataIdentifierId { get; set; }
        /// <summary>
        /// Gets or sets the Name value
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets the Description value
        /// </summary>
        public int Description { get; set; }

        /// <summary>
        /// Create a new instance of the DlpEnforcePsCustomDataIdentifier model
        /// </summary>
        public RealmObject Create()
        {
            // Copies the three values into a new object that is not yet stored; the caller must
            // add it to a realm for it to persist. An unset cache gives DataIdentifierId 0, Name
            // null and Description 0.
            return new DlpEnforcePsCustomDataIdentifier
            {
                DataIdentifierId = DataIdentifierId,
                Name = Name,
                Description = Description,
            };
        }


    }
}
