using Realms;

namespace Diag.Database.Models.Dlp
{
    /// <summary>
    /// One incident access privilege of a role as EnforceSqlPermissions reads it, queued until it
    /// is written as a DlpEnforceIncAccessPriv record.
    /// </summary>
    public sealed class DlpEnforceIncAccessPrivCache : IRealmObjectCache
    {
        public string Role { get; set; }
        public string Type { get; set; }
        public string Object { get; set; }
        public string Privilege { get; set; }
        public string Value { get; set; }

        public RealmObject Create()
        {
            return new DlpEnforceIncAccessPriv
            {
                Role = Role,
                Type = Type,
                Object = Object,
                Privilege = Privilege,
                Value = Value
            };
        }
    }
}
