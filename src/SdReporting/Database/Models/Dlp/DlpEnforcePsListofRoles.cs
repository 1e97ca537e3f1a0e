/*
 * Models one role entry with three generic text values as a Realm object, together with a cache
 * class that carries the same four fields. Create is the hand-off point: it copies Role and Value1
 * to Value3 one by one into a new unmanaged object. Every property on that object uses the same
 * two-branch accessor, reading the private field before the object is managed and the realm's
 * stored value after.
 */
using Realms;

namespace Diag.Database.Models.Dlp
{
    public sealed class DlpEnforcePsListofRolesCache : IRealmObjectCache
    {
        public string Role { get; set; }
        public string Value1 { get; set; }
        public string Value2 { get; set; }
        public string Value3 { get; set; }

        /// <summary>
        /// Properties not set on the cache stay null and are copied as null, so a partially filled
        /// cache yields an object with null fields.
        /// </summary>
        public RealmObject Create()
        {
            return new DlpEnforcePsListofRoles
            {
                Role = Role,
                Value1 = Value1,
                Value2 = Value2,
                Value3 = Value3
            };
        }
    }

    [Realms.PreserveAttribute(true, false)]
    public sealed class DlpEnforcePsListofRoles : RealmObject
    {
        private string _role;
        [PropertyChanged.DoNotNotify]
        [Realms.WovenPropertyAttribute()]
        [Realms.PreserveAttribute()]
        public string Role
        {
            // IsManaged is checked on every access, so the same instance changes where it reads
            // from the moment it is added to a realm.
            get => IsManaged ? (string)GetValue("Role") : this._role;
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

        private string _value1;
        [PropertyChanged.DoNotNotify]
        [Realms.WovenPropertyAttribute()]
        [Realms.PreserveAttribute()]
        public string Value1
        {
            get => IsManaged ? (string)GetValue("Value1") : this._value1;
            set
            {
                // SetValue on a managed object is only valid inside a Realm write transaction,
                // while the unmanaged branch has no such requirement.
                if (!IsManaged)
                {
                    _value1 = value;
                    RaisePropertyChanged("Value1");
                    return;
                }
                SetValue("Value1", value);
            }
        }

        private string _value2;
        [PropertyChanged.DoNotNotify]
        [Realms.WovenPropertyAttribute()]
        [Realms.PreserveAttribute()]
        public string Value2
        {
            get => IsManaged ? (string)GetValue("Value2") : this._value2;
            set
            {
                if (!IsManaged)
                {
                    _value2 = value;
                    RaisePropertyChanged("Value2");
                    return;
                }
                SetValue("Value2", value);
            }
        }

        private string _value3;
        [PropertyChanged.DoNotNotify]
        [Realms.WovenPropertyAttribute()]
        [Realms.PreserveAttribute()]
        public string Value3
        {
            get => IsManaged ? (string)GetValue("Value3") : this._value3;
            set
            {
                if (!IsManaged)
                {
                    _value3 = value;
                    RaisePropertyChanged("Value3");
                    return;
                }
                SetValue("Value3", value);
            }
        }
    }
}
