using Realms;
using PropertyChanged;

namespace Diag.Database.Models.Dlp
{
    /// <summary>
    /// Provides caching for role policy group assignment information
    /// </summary>
    public sealed class DlpEnforcePsRolePolicyGroupAssignmentCache : IRealmObjectCache
    {
        /// <summary>
        /// Gets or sets the role identifier
        /// </summary>
        public int RoleId { get; set; }

        /// <summary>
        /// Gets or sets the name of the role
        /// </summary>
        public string Role { get; set; }

        /// <summary>
        /// Gets or sets the policy group the role is assigned to
        /// </summary>
        public string PolicyGroup { get; set; }

        /// <summary>
        /// Creates a new DlpEnforcePsRolePolicyGroupAssignment instance from this cache entry
        /// </summary>
        /// <returns>The created RealmObject</returns>
        public RealmObject Create()
        {
            // Builds an unmanaged DlpEnforcePsRolePolicyGroupAssignment from the three values,
            // with a null PolicyGroup copied as null. Nothing is stored until it is added to a
            // database.
            return new DlpEnforcePsRolePolicyGroupAssignment
            {
                RoleId = RoleId, 
                Role = Role, 
                PolicyGroup = PolicyGroup
            };
        }
    }
}
