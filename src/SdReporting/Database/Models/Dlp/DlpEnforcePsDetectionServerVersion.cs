#pragma warning disable CS8019
using System.Text.Json.Serialization;
using Diag.Database.Attributes;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using Realms;

namespace Diag.Database.Models.Dlp
{
    /// <summary>
    ///     Description of  DlpEnforcePsDetectionServerVersion.
    /// </summary>
    [Preserve(AllMembers = true)]
    [RealmMetadata(GenerateHelper = true)]
    public sealed partial class DlpEnforcePsDetectionServerVersion : RealmObject
    {

        /// <summary>
        /// MonitorName
        /// </summary>
        [PreserveSource(Internal = true)]
        [PropertyChanged.DoNotNotify]
        [Preserve]
        public string MonitorName { get; set; }

        /// <summary>
        /// Host
        /// </summary>
        [PreserveSource(Internal = true)]
        [PropertyChanged.DoNotNotify]
        [Preserve]
        public string Host { get; set; }

        /// <summary>
        /// InstalledModules
        /// </summary>
        [PreserveSource(Internal = true)]
        [PropertyChanged.DoNotNotify]
        [Preserve]
        public string InstalledModules { get; set; }

        /// <summary>
        /// Value
        /// </summary>
        [PreserveSource(Internal = true)]
        [PropertyChanged.DoNotNotify]
        [Preserve]
        public string Value { get; set; }

        /// <summary>
        /// DlpVersion
        /// </summary>
        [PreserveSource(Internal = true)]
        [PropertyChanged.DoNotNotify]
        [Preserve]
        public string DlpVersion { get; set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="DlpEnforcePsDetectionServerVersion" /> class.
        /// </summary>
        [Preserve]
        public DlpEnforcePsDetectionServerVersion()
        {
            // Without an implementing part, OnInitialized does nothing. An implementation would
            // run before Create's initializer, so it would see every property at its default, with
            // all strings null.
            OnInitialized();
        }

        /// <summary>
        /// Called when initialized.
        /// </summary>
        partial void OnInitialized();

    }

    /// <summary>
    /// Represents a DlpEnforcePsDetectionServerVersionCache object
    /// </summary>
    public sealed class DlpEnforcePsDetectionServerVersionCache : IRealmObjectCache
    {
        /// <summary>
        /// Gets or sets the MonitorName value
        /// </summary>
        public string MonitorName { get; set; }
        /// <summary>
        /// Gets or sets the Host value
        /// </summary>
        public string Host { get; set; }
        /// <summary>
        /// Gets or sets the InstalledModules value
        /// </summary>
        public string InstalledModules { get; set; }
        /// <summary>
        /// Gets or sets the Value value
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// Gets or sets the DlpVersion value
        /// </summary>
        public string DlpVersion { get; set; }

        /// <summary>
        /// Create a new instance of the DlpEnforcePsDetectionServerVersion model
        /// </summary>
        public RealmObject Create()
        {
            // Copies the five strings unchanged into a fresh object that is not yet in a realm.
            // Nothing is trimmed, validated or compared, so DlpVersion and Value may differ, and a
            // null Host stays null. Each call returns a distinct instance, so the same cache can
            // build more than one.
            return new DlpEnforcePsDetectionServerVersion
            {
                MonitorName = MonitorName,
                Host = Host,
                InstalledModules = InstalledModules,
                Value = Value,
                DlpVersion = DlpVersion,
            };
        }


    }
}
