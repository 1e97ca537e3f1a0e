using System;
using Realms;
using Realms.Weaving;
using PropertyChanged;

namespace Diag.Database.Models.Dlp
{
    /// <summary>
    /// Provides caching for role display attribute access information
    /// </summary>
    public sealed class DlpEnforcePsRoleDisplayAttributeAccessCache : IRealmObjectCache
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
        /// Gets or sets the type of object the attribute applies to
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the display attribute name
        /// </summary>
        public string Attribute { get; set; }

        /// <summary>
        /// Creates a new DlpEnforcePsRoleDisplayAttributeAccess instance from this cache entry
        /// </summary>
        /// <returns>The created RealmObject</returns>
        public RealmObject Create()
        {
            // Builds an unmanaged record with the four values copied as they are, nulls included.
            // Nothing is stored until it is added to a database.
            return new DlpEnforcePsRoleDisplayAttributeAccess
            {
                RoleId = RoleId, 
                Role = Role, 
                Type = Type, 
                Attribute = Attribute
            };
        }
    }

    /// <summary>
    /// Role display attribute access configuration for DLP Enforce
    /// </summary>
    [PreserveAttribute(true, false)]
    [Woven(typeof(DlpEnforcePsRoleDisplayAttributeAccess.RealmHelper))]
    public sealed class DlpEnforcePsRoleDisplayAttributeAccess : RealmObject
    {
        /// <summary>
        /// These fields back the properties only while the object is unmanaged.
        /// </summary>
        private int _roleId;
        private string _role;
        private string _type;
        private string _attribute;

        /// <summary>
        /// Gets or sets the role identifier
        /// </summary>
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public int RoleId
        {
            // Managed reads and writes use the quoted name, which must match the property name.
            get { return IsManaged ? (int)GetValue("RoleId") : _roleId; }
            set
            {
                // Only unmanaged writes raise PropertyChanged here. DoNotNotify stops
                // PropertyChanged.Fody from adding its own notification.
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
        /// Gets or sets the type of object the attribute applies to
        /// </summary>
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string Type
        {
            get { return IsManaged ? (string)GetValue("Type") : _type; }
            set
            {
                if (!IsManaged)
                {
                    _type = value;
                    RaisePropertyChanged("Type");
                    return;
                }
                SetValue("Type", value);
            }
        }
        
        /// <summary>
        /// Gets or sets the display attribute name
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

        [Preserve]
        public DlpEnforcePsRoleDisplayAttributeAccess()
        {
        }

        private class RealmHelper : IRealmObjectHelper
        {
            public IRealmObjectBase CreateInstance()
            {
                return new DlpEnforcePsRoleDisplayAttributeAccess();
            }

            public ManagedAccessor CreateAccessor()
            {
                return null;
            }

            [Preserve]
            public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                var access = (DlpEnforcePsRoleDisplayAttributeAccess)instance;
                // Once managed, each setter writes the field's value into the database. Under
                // skipDefaults, a RoleId of 0 or a null Role, Type or Attribute is left unwritten.
                if (!skipDefaults || access._roleId != 0)
                {
                    access.RoleId = access._roleId;
                }
                if (!skipDefaults || access._role != null)
                {
                    access.Role = access._role;
                }
                if (!skipDefaults || access._type != null)
                {
                    access.Type = access._type;
                }
                if (!skipDefaults || access._attribute != null)
                {
                    access.Attribute = access._attribute;
                }
            }

            [Preserve]
            public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value)
            {
                // With no primary key reported, duplicate role, type and attribute combinations
                // become separate records.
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
