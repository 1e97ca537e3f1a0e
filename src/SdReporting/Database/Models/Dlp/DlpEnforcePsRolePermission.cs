using Realms;
using Realms.Weaving;
using PropertyChanged;

namespace Diag.Database.Models.Dlp
{
    /// <summary>
    /// Provides caching for role permission information
    /// </summary>
    public sealed class DlpEnforcePsRolePermissionCache : IRealmObjectCache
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
        /// Gets or sets the tab the permission applies to
        /// </summary>
        public string Tab { get; set; }

        /// <summary>
        /// Gets or sets the section the permission applies to
        /// </summary>
        public string Section { get; set; }

        /// <summary>
        /// Gets or sets the permission name
        /// </summary>
        public string Permission { get; set; }

        /// <summary>
        /// Creates a new DlpEnforcePsRolePermission instance from this cache entry
        /// </summary>
        /// <returns>The created RealmObject</returns>
        public RealmObject Create()
        {
            // Builds an unmanaged record from the five values, nulls included. Nothing is stored
            // until it is added to a database, and each call gives a separate object.
            return new DlpEnforcePsRolePermission
            {
                RoleId = RoleId, 
                Role = Role, 
                Tab = Tab, 
                Section = Section, 
                Permission = Permission
            };
        }
    }

    /// <summary>
    /// Role permission configuration for DLP Enforce
    /// </summary>
    [PreserveAttribute(true, false)]
    [Woven(typeof(DlpEnforcePsRolePermission.RealmHelper))]
    public sealed class DlpEnforcePsRolePermission : RealmObject
    {
        /// <summary>
        /// These fields hold the values only while the object is unmanaged. CopyToRealm moves them
        /// across when it becomes managed.
        /// </summary>
        private int _roleId;
        private string _role;
        private string _tab;
        private string _section;
        private string _permission;

        /// <summary>
        /// Gets or sets the role identifier
        /// </summary>
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public int RoleId
        {
            // The quoted name must match the property name. Renaming only one of them breaks
            // managed reads and writes.
            get { return IsManaged ? (int)GetValue("RoleId") : _roleId; }
            set
            {
                // Only unmanaged writes raise PropertyChanged here. DoNotNotify keeps
                // PropertyChanged.Fody from adding a second notification.
                if (!IsManaged)
                {
                    _roleId = value;
                    RaisePropertyChanged("RoleId");
                    return;
                }
                SetValue("RoleId", value);
            }
        }
        
        /// <summary>
        /// Gets or sets the name of the role
        /// </summary>
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string Role
        {
            get { return IsManaged ? (string)GetValue("Role") : _role; }
            set
            {
                if (!IsManaged)
                {
                    _role = value;
                    RaisePropertyChanged("Role");
                    return;
                }
                SetValue("Role", value);
            }
        }
        
        /// <summary>
        /// Gets or sets the tab the permission applies to
        /// </summary>
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string Tab
        {
            get { return IsManaged ? (string)GetValue("Tab") : _tab; }
            set
            {
                if (!IsManaged)
                {
                    _tab = value;
                    RaisePropertyChanged("Tab");
                    return;
                }
                SetValue("Tab", value);
            }
        }
        
        /// <summary>
        /// Gets or sets the section the permission applies to
        /// </summary>
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string Section
        {
            get { return IsManaged ? (string)GetValue("Section") : _section; }
            set
            {
                if (!IsManaged)
                {
                    _section = value;
                    RaisePropertyChanged("Section");
                    return;
                }
                SetValue("Section", value);
            }
        }
        
        /// <summary>
        /// Gets or sets the permission name
        /// </summary>
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string Permission
        {
            get { return IsManaged ? (string)GetValue("Permission") : _permission; }
            set
            {
                if (!IsManaged)
                {
                    _permission = value;
                    RaisePropertyChanged("Permission");
                    return;
                }
                SetValue("Permission", value);
            }
        }

        [Preserve]
        public DlpEnforcePsRolePermission()
        {
        }

        private class RealmHelper : IRealmObjectHelper
        {
            public IRealmObjectBase CreateInstance()
            {
                return new DlpEnforcePsRolePermission();
            }

            public ManagedAccessor CreateAccessor()
            {
                return null;
            }

            [Preserve]
            public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                var permission = (DlpEnforcePsRolePermission)instance;
                // Each assignment goes through the setter, so once the instance is managed it
                // writes into the database. With skipDefaults, a RoleId of 0 or a null Role, Tab,
                // Section or Permission is skipped and keeps the stored default.
                if (!skipDefaults || permission._roleId != 0)
                {
                    permission.RoleId = permission._roleId;
                }
                if (!skipDefaults || permission._role != null)
                {
                    permission.Role = permission._role;
                }
                if (!skipDefaults || permission._tab != null)
                {
                    permission.Tab = permission._tab;
                }
                if (!skipDefaults || permission._section != null)
                {
                    permission.Section = permission._section;
                }
                if (!skipDefaults || permission._permission != null)
                {
                    permission.Permission = permission._permission;
                }
            }

            [Preserve]
            public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value)
            {
                // No primary key is reported. The same permission listed twice for a role is
                // stored twice rather than replaced.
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
