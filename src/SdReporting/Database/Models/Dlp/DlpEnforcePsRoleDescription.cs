/*
 * Stores a role name with its description as a Realm record. DlpEnforcePsRoleDescriptionCache
 * holds the two strings as ordinary properties, and Create copies them into a new, unmanaged
 * DlpEnforcePsRoleDescription. Once that record is managed, its properties read and write the
 * realm through GetValue and SetValue, and its RealmHelper pushes the field values across in
 * CopyToRealm.
 */
using Realms;
using Realms.Weaving;
using PropertyChanged;

namespace Diag.Database.Models.Dlp
{
    /// <summary>
    /// Provides caching for role description information
    /// </summary>
    public sealed class DlpEnforcePsRoleDescriptionCache : IRealmObjectCache
    {
        /// <summary>
        /// Gets or sets the name of the role
        /// </summary>
        public string RoleName { get; set; }

        /// <summary>
        /// Gets or sets the role description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Creates a new DlpEnforcePsRoleDescription instance from this cache entry
        /// </summary>
        /// <returns>The created RealmObject</returns>
        public RealmObject Create()
        {
            // Both setters run while the new record is unmanaged, so the strings go to the backing
            // fields and no realm write happens.
            return new DlpEnforcePsRoleDescription
            {
                RoleName = RoleName, 
                Description = Description
            };
        }
    }

    /// <summary>
    /// Role description configuration for DLP Enforce
    /// </summary>
    [PreserveAttribute(true, false)]
    [Woven(typeof(DlpEnforcePsRoleDescription.RealmHelper))]
    public sealed class DlpEnforcePsRoleDescription : RealmObject
    {
        /// <summary>
        /// These fields are used only until the record is managed; after that, the properties
        /// ignore them.
        /// </summary>
        private string _roleName;
        private string _description;

        /// <summary>
        /// Gets or sets the name of the role
        /// </summary>
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string RoleName
        {
            // Returns the backing field until the record is managed, then the stored value under
            // "RoleName", which must equal the property name.
            get { return IsManaged ? (string)GetValue("RoleName") : _roleName; }
            set
            {
                // PropertyChanged is raised by hand only in the unmanaged case; managed changes go
                // through SetValue inside a write transaction.
                if (!IsManaged)
                {
                    _roleName = value;
                    RaisePropertyChanged("RoleName");
                    return;
                }
                SetValue("RoleName", value);
            }
        }
        
        /// <summary>
        /// Gets or sets the role description
        /// </summary>
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string Description
        {
            get { return IsManaged ? (string)GetValue("Description") : _description; }
            set
            {
                if (!IsManaged)
                {
                    _description = value;
                    RaisePropertyChanged("Description");
                    return;
                }
                SetValue("Description", value);
            }
        }

        [Preserve]
        public DlpEnforcePsRoleDescription()
        {
        }

        private class RealmHelper : IRealmObjectHelper
        {
            public IRealmObjectBase CreateInstance()
            {
                return new DlpEnforcePsRoleDescription();
            }

            public ManagedAccessor CreateAccessor()
            {
                return null;
            }

            [Preserve]
            public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                var description = (DlpEnforcePsRoleDescription)instance;
                // When skipDefaults is true, a null RoleName or Description is not written. For a
                // record with RoleName "Admin" and Description null, only RoleName is set. When
                // skipDefaults is false, both are written, the null included.
                if (!skipDefaults || description._roleName != null)
                {
                    description.RoleName = description._roleName;
                }
                if (!skipDefaults || description._description != null)
                {
                    description.Description = description._description;
                }
            }

            [Preserve]
            public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value)
            {
                // Always returns false with RealmValue.Null, so this type offers no primary key
                // for lookups.
                value = RealmValue.Null;
                return false;
            }

            [Preserve]
            public RealmHelper()
            {
            }
        }
    }
}
