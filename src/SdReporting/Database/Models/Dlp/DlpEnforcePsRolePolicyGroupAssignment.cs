/*
 * Declares a Realm-persisted record that links a numeric role id and a role name to a policy group
 * name.
 */
using Diag.Database.Models.Dlp;
using MongoDB.Bson;
using Realms;

namespace Diag.Database.Models.Dlp
{
    public sealed class DlpEnforcePsRolePolicyGroupAssignment : RealmObject
    {
        public int RoleId { get; set; }
        public string Role { get; set; }
        public string PolicyGroup { get; set; }
    }
}
