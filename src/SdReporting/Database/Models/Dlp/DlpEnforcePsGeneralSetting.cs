#pragma warning disable CS8019
using System.Text.Json.Serialization;
using Diag.Database.Attributes;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using Realms;

namespace Diag.Database.Models.Dlp
{
    /// <summary>
    ///     Description of  DlpEnforcePsGeneralSetting.
    /// </summary>
    [Preserve(AllMembers = true)]
    [RealmMetadata(GenerateHelper = true)]
    public sealed partial class DlpEnforcePsGeneralSetting : RealmObject
    {

        /// <summary>
        /// Name
        /// </summary>
        [PreserveSource(Internal = true)]
        [PropertyChanged.DoNotNotify]
        [Preserve]
        public string Name { get; set; }

        /// <summary>
        /// Value
        /// </summary>
        [PreserveSource(Internal = true)]
        [PropertyChanged.DoNotNotify]
        [Preserve]
        public string Value { get; set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="DlpEnforcePsGeneralSetting" /> class.
        /// </summary>
        [Preserve]
        public DlpEnforcePsGeneralSetting()
        {
            // This call has no effect unless another part of this partial class implements
            // OnInitialized.
            OnInitialized();
        }

        /// <summary>
        /// Called when initialized.
        /// </summary>
        partial void OnInitialized();

    }

    /// <summary>
    /// Represents a DlpEnforcePsGeneralSettingCache object
    /// </summary>
    public sealed class DlpEnforcePsGeneralSettingCache : IRealmObjectCache
    {
        /// <summary>
        /// Gets or sets the Name value
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets the Value value
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Create a new instance of the DlpEnforcePsGeneralSetting model
        /// </summary>
        public RealmObject Create()
        {
            // Copies the name and value pair into a new object that is not yet stored; the caller
            // adds it to a realm. Nulls pass through, and repeated names are not merged.
            return new DlpEnforcePsGeneralSetting
            {
                Name = Name,
                Value = Value,
            };
        }


    }
}
