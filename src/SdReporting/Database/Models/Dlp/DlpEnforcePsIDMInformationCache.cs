#pragma warning disable CS8019
using System.Text.Json.Serialization;
using Diag.Database.Attributes;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using Realms;

namespace Diag.Database.Models.Dlp
{
    /// <summary>
    /// Represents a DlpEnforcePsIDMInformationCache object
    /// </summary>
    public sealed class DlpEnforcePsIDMInformationCache : IRealmObjectCache
    {
        /// <summary>
        /// Gets or sets the Name value
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets the SourceLocation value
        /// </summary>
        public string SourceLocation { get; set; }
        /// <summary>
        /// Gets or sets the SourceFiles value
        /// </summary>
        public string SourceFiles { get; set; }
        /// <summary>
        /// Gets or sets the FileType value
        /// </summary>
        public string FileType { get; set; }

        /// <summary>
        /// Create a new instance of the DlpEnforcePsIDMInformation model
        /// </summary>
        public RealmObject Create()
        {
            // Copies the four strings into a new object that stays unstored until it is added to a
            // realm. Nulls pass through, and SourceFiles is kept as one string rather than split
            // into a list.
            return new DlpEnforcePsIDMInformation
            {
                Name = Name,
                SourceLocation = SourceLocation,
                SourceFiles = SourceFiles,
                FileType = FileType,
            };
        }


    }
}
