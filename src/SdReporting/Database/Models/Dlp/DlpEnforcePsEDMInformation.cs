#pragma warning disable CS8019
using System.Text.Json.Serialization;
using Diag.Database.Attributes;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using Realms;

namespace Diag.Database.Models.Dlp
{
    /// <summary>
    ///     Description of  DlpEnforcePsEDMInformation.
    /// </summary>
    [Preserve(AllMembers = true)]
    [RealmMetadata(GenerateHelper = true)]
    public sealed partial class DlpEnforcePsEDMInformation : RealmObject
    {

        /// <summary>
        /// Name
        /// </summary>
        [PreserveSource(Internal = true)]
        [PropertyChanged.DoNotNotify]
        [Preserve]
        public string Name { get; set; }

        /// <summary>
        /// Threshold
        /// </summary>
        [PreserveSource(Internal = true)]
        [PropertyChanged.DoNotNotify]
        [Preserve]
        public string Threshold { get; set; }

        /// <summary>
        /// DataSource
        /// </summary>
        [PreserveSource(Internal = true)]
        [PropertyChanged.DoNotNotify]
        [Preserve]
        public string DataSource { get; set; }

        /// <summary>
        /// ColumnName
        /// </summary>
        [PreserveSource(Internal = true)]
        [PropertyChanged.DoNotNotify]
        [Preserve]
        public string ColumnName { get; set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="DlpEnforcePsEDMInformation" /> class.
        /// </summary>
        [Preserve]
        public DlpEnforcePsEDMInformation()
        {
            // OnInitialized does nothing unless another part of this partial class implements it.
            // Such code runs before Create sets any property.
            OnInitialized();
        }

        /// <summary>
        /// Called when initialized.
        /// </summary>
        partial void OnInitialized();

    }

    /// <summary>
    /// Represents a DlpEnforcePsEDMInformationCache object
    /// </summary>
    public sealed class DlpEnforcePsEDMInformationCache : IRealmObjectCache
    {
        /// <summary>
        /// Gets or sets the Name value
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets the Threshold value
        /// </summary>
        public string Threshold { get; set; }
        /// <summary>
        /// Gets or sets the DataSource value
        /// </summary>
        public string DataSource { get; set; }
        /// <summary>
        /// Gets or sets the ColumnName value
        /// </summary>
        public string ColumnName { get; set; }

        /// <summary>
        /// Create a new instance of the DlpEnforcePsEDMInformation model
        /// </summary>
        public RealmObject Create()
        {
            // Builds a new, unstored object from the four strings. Threshold is text, not a
            // number, so it is copied as read and never parsed. A value like "90%" or an empty
            // string passes through unchanged, as does null in any field.
            return new DlpEnforcePsEDMInformation
            {
                Name = Name,
                Threshold = Threshold,
                DataSource = DataSource,
                ColumnName = ColumnName,
            };
        }


    }
}
