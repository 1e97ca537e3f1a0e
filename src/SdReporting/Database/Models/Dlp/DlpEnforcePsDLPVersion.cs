#pragma warning disable CS8019
using System.Text.Json.Serialization;
using Diag.Database.Attributes;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using Realms;

namespace Diag.Database.Models.Dlp
{
    /// <summary>
    ///     Description of  DlpEnforcePsDLPVersion.
    /// </summary>
    [Preserve(AllMembers = true)]
    [RealmMetadata(GenerateHelper = true)]
    public sealed partial class DlpEnforcePsDLPVersion : RealmObject
    {

        /// <summary>
        /// Version
        /// </summary>
        [PreserveSource(Internal = true)]
        [PropertyChanged.DoNotNotify]
        [Preserve]
        public string Version { get; set; }

        /// <summary>
        /// DateInstalled
        /// </summary>
        [PreserveSource(Internal = true)]
        [PropertyChanged.DoNotNotify]
        [Preserve]
        public System.DateTimeOffset DateInstalled { get; set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="DlpEnforcePsDLPVersion" /> class.
        /// </summary>
        [Preserve]
        public DlpEnforcePsDLPVersion()
        {
            // OnInitialized has an effect only if another part of this partial class implements
            // it.
            OnInitialized();
        }

        /// <summary>
        /// Called when initialized.
        /// </summary>
        partial void OnInitialized();

    }

    /// <summary>
    /// Represents a DlpEnforcePsDLPVersionCache object
    /// </summary>
    public sealed class DlpEnforcePsDLPVersionCache : IRealmObjectCache
    {
        /// <summary>
        /// Gets or sets the Version value
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// Gets or sets the DateInstalled value
        /// </summary>
        public System.DateTimeOffset DateInstalled { get; set; }

        /// <summary>
        /// Create a new instance of the DlpEnforcePsDLPVersion model
        /// </summary>
        public RealmObject Create()
        {
            // Copies both values into a new unstored object. DateInstalled is a value type, so an
            // unset cache yields DateTimeOffset.MinValue with offset zero rather than null, and a
            // missing install date looks like a real one.
            return new DlpEnforcePsDLPVersion
            {
                Version = Version,
                DateInstalled = DateInstalled,
            };
        }


    }
}
