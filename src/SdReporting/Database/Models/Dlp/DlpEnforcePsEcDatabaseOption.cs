#pragma warning disable CS8019
using System.Text.Json.Serialization;
using Diag.Database.Attributes;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using Realms;

namespace Diag.Database.Models.Dlp
{
    /// <summary>
    ///     Description of  DlpEnforcePsEcDatabaseOption.
    /// </summary>
    [Preserve(AllMembers = true)]
    [RealmMetadata(GenerateHelper = true)]
    public sealed partial class DlpEnforcePsEcDatabaseOption : RealmObject
    {

        /// <summary>
        /// Parameter
        /// </summary>
        [PreserveSource(Internal = true)]
        [PropertyChanged.DoNotNotify]
        [Preserve]
        public string Parameter { get; set; }

        /// <summary>
        /// Value
        /// </summary>
        [PreserveSource(Internal = true)]
        [PropertyChanged.DoNotNotify]
        [Preserve]
        public string Value { get; set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="DlpEnforcePsEcDatabaseOption" /> class.
        /// </summary>
        [Preserve]
        public DlpEnforcePsEcDatabaseOption()
        {
            // Only an implementation of OnInitialized elsewhere in this partial class gives this
            // call any effect, and it would run before Create sets Parameter and Value.
            OnInitialized();
        }

        /// <summary>
        /// Called when initialized.
        /// </summary>
        partial void OnInitialized();

    }

    /// <summary>
    /// Represents a DlpEnforcePsEcDatabaseOptionCache object
    /// </summary>
    public sealed class DlpEnforcePsEcDatabaseOptionCache : IRealmObjectCache
    {
        /// <summary>
        /// Gets or sets the Parameter value
        /// </summary>
        public string Parameter { get; set; }
        /// <summary>
        /// Gets or sets the Value value
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Create a new instance of the DlpEnforcePsEcDatabaseOption model
        /// </summary>
        public RealmObject Create()
        {
            // Copies the parameter name and its value, both kept as text, into a new object that
            // is not yet added to a realm. Null inputs stay null, and nothing checks for duplicate
            // parameters.
            return new DlpEnforcePsEcDatabaseOption
            {
                Parameter = Parameter,
                Value = Value,
            };
        }


    }
}
