using System;
using Realms;
using Realms.Weaving;
using PropertyChanged;

namespace Diag.Database.Models.Dlp
{
    /// <summary>
    /// Provides caching for role custom attribute access information
    /// </summary>
    public sealed class DlpEnforcePsRoleCustomAttributeAccessCache : IRealmObjectCache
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
        /// Gets or sets the custom attribute name
        /// </summary>
        public string Attribute { get; set; }

        /// <summary>
        /// Gets or sets the privilege assigned to this attribute
        /// </summary>
        public string Privilege { get; set; }

        /// <summary>
        /// Creates a new DlpEnforcePsRoleCustomAttributeAccess instance from this cache entry
        /// </summary>
        /// <returns>The created RealmObject</returns>
        public RealmObject Create()
        {
            // Builds an unmanaged record in which a null Role, Attribute or Privilege stays null.
            // Nothing is stored until the record is added to a database.
            return new DlpEnforcePsRoleCustomAttributeAccess
            {
                RoleId = RoleId, 
                Role = Role, 
                Attribute = Attribute, 
                Privilege = Privilege
            };
        }
    }

    /// <summary>
    /// Role custom attribute access configuration for DLP Enforce
    /// </summary>
    [PreserveAttribute(true, false)]
    [Woven(typeof(DlpEnforcePsRoleCustomAttributeAccess.RealmHelper))]
    public sealed class DlpEnforcePsRoleCustomAttributeAccess : RealmObject
    {
        /// <summary>
        /// The values live here only while the object is unmanaged. Once it is managed, the getters
        /// read the database instead.
        /// </summary>
        private int _roleId;
        private string _role;
        private string _attribute;
        private string _privilege;

        /// <summary>
        /// Gets or sets the role identifier
        /// </summary>
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public int RoleId
        {
            // The name passed to GetValue and SetValue must match the property name. Renaming one
            // without the other breaks managed reads and writes.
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
        /// Gets or sets the custom attribute name
        /// </summary>
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string Attribute
        {
            get { return IsManaged ? (string)GetValue("Attribute") : _attribute; }
            set
            {
                if (!IsManaged)
                {
                    _attribute = value;
                    RaisePropertyChanged("Attribute");
                    return;
                }
                SetValue("Attribute", value);
            }
        }
        
        /// <summary>
        /// Gets or sets the privilege assigned to this attribute
        /// </summary>
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string Privilege
        {
            get { return IsManaged ? (string)GetValue("Privilege") : _privilege; }
            set
            {
                if (!IsManaged)
                {
                    _privilege = value;
                    RaisePropertyChanged("Privilege");
                    return;
                }
                SetValue("Privilege", value);
            }
        }

        [Preserve]
        public DlpEnforcePsRoleCustomAttributeAccess()
        {
        }

        private class RealmHelper : IRealmObjectHelper
        {
            public IRealmObjectBase CreateInstance()
            {
                return new DlpEnforcePsRoleCustomAttributeAccess();
            }

            public ManagedAccessor CreateAccessor()
            {
                return null;
            }

            [Preserve]
            public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                var access = (DlpEnforcePsRoleCustomAttributeAccess)instance;
                // Once the instance is managed, each setter writes through to the database. With
                // skipDefaults, a RoleId of 0 or a null string is skipped and keeps the stored
                // default.
                if (!skipDefaults || access._roleId != 0)
                {
                    access.RoleId = access._roleId;
                }
                if (!skipDefaults || access._role != null)
                {
                    access.Role = access._role;
                }
                if (!skipDefaults || access._attribute != null)
                {
                    access.Attribute = access._attribute;
                }
                if (!skipDefaults || access._privilege != null)
                {
                    access.Privilege = access._privilege;
                }
            }

            [Preserve]
            public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value)
            {
                // No primary key is reported, so records are never matched or replaced by key.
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
