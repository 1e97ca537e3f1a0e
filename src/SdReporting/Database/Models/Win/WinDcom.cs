/*
 * Defines the Realm-stored record of one DCOM application's settings. It is a flat set of fourteen
 * string properties with no behavior of its own. Flag-like values such as
 * IsStorageActivationEnabled and UseSurrogate are kept as text, so readers have to compare or
 * parse the stored strings rather than test booleans.
 */
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Win
{
    /// <summary>
    /// Preserve with AllMembers keeps the class and every member from being trimmed by the linker,
    /// and the Preserve on each property repeats that per accessor.
    /// </summary>
    [Preserve( AllMembers = true )]
    public sealed class WinDcom : RealmObject
    {
        #region Props
        [DoNotNotify, Preserve]
        public string AppId { get; set; }

        [DoNotNotify, Preserve]
        public string AuthenticationLevel { get; set; }

        [DoNotNotify, Preserve]
        public string Caption { get; set; }

        [DoNotNotify, Preserve]
        public string CustomSurrogate { get; set; }

        [DoNotNotify, Preserve]
        public string Description { get; set; }

        [DoNotNotify, Preserve]
        public string IsStorageActivationEnabled { get; set; }

        [DoNotNotify, Preserve]
        public string LocalService { get; set; }

        [DoNotNotify, Preserve]
        public string RemoteServerName { get; set; }

        [DoNotNotify, Preserve]
        public string RunAsUser { get; set; }

        [DoNotNotify, Preserve]
        public string ServiceParameters { get; set; }

        [DoNotNotify, Preserve]
        public string SettingId { get; set; }

        [DoNotNotify, Preserve]
        public string UseSurrogate { get; set; }

        [DoNotNotify, Preserve]
        public string LaunchPermission { get; set; }

        [DoNotNotify, Preserve]
        public string AccessPermission { get; set; }
        #endregion
    }
}
