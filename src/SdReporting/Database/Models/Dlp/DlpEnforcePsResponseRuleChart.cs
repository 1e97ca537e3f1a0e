/*
 * Defines two Realm-persisted record types and a plain cache class that builds one of them. The
 * first record holds a response rule's id, name, policy name, type, description and order. The
 * second record pairs a rule id and name with a policy id and name. Each record keeps its values
 * in private fields while unmanaged. Once managed by a realm, every property reads and writes the
 * stored object through GetValue and SetValue, keyed by the property name. A nested RealmHelper
 * per record creates instances, and its CopyToRealm pushes the field values through the property
 * setters.
 */
using System;
using PropertyChanged;
using Realms;
using Realms.Weaving;

namespace Diag.Database.Models.Dlp
{
    /// <summary>
    /// No primary key is reported for this type, because RealmHelper.TryGetPrimaryKeyValue always
    /// answers false.
    /// </summary>
    [PreserveAttribute(true, false)]
    [Woven(typeof(DlpEnforcePsResponseRuleDetail.RealmHelper))]
    public sealed class DlpEnforcePsResponseRuleDetail : RealmObject
    {
        /// <summary>
        /// These fields hold the values only while the object is unmanaged. After that, the
        /// properties bypass them and go to the realm, so the fields can keep old values.
        /// </summary>
        private int _responseRuleId;
        private string _responseRuleName;
        private string _policyName;
        private string _type;
        private string _description;
        private int _responseRuleOrder;

        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public int ResponseRuleId
        {
            // The name passed to GetValue and SetValue selects the stored value, so it has to stay
            // equal to the property's own name in every accessor below.
            get { return IsManaged ? (int)GetValue("ResponseRuleId") : _responseRuleId; }
            set
            {
                // Unmanaged objects raise PropertyChanged here by hand, and DoNotNotify keeps the
                // property-changed weaver from adding its own notification. Managed writes go to
                // SetValue, which Realm allows only inside a write transaction.
                if (!IsManaged)
                {
                    _responseRuleId = value;
                    RaisePropertyChanged("ResponseRuleId");
                    return;
                }
                SetValue("ResponseRuleId", value);
            }
        }

        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string ResponseRuleName
        {
            get { return IsManaged ? (string)GetValue("ResponseRuleName") : _responseRuleName; }
            set
            {
                if (!IsManaged)
                {
                    _responseRuleName = value;
                    RaisePropertyChanged("ResponseRuleName");
                    return;
                }
                SetValue("ResponseRuleName", value);
            }
        }

        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string PolicyName
        {
            get { return IsManaged ? (string)GetValue("PolicyName") : _policyName; }
            set
            {
                if (!IsManaged)
                {
                    _policyName = value;
                    RaisePropertyChanged("PolicyName");
                    return;
                }
                SetValue("PolicyName", value);
            }
        }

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

        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public int ResponseRuleOrder
        {
            get { return IsManaged ? (int)GetValue("ResponseRuleOrder") : _responseRuleOrder; }
            set
            {
                if (!IsManaged)
                {
                    _responseRuleOrder = value;
                    RaisePropertyChanged("ResponseRuleOrder");
                    return;
                }
                SetValue("ResponseRuleOrder", value);
            }
        }

        [Preserve]
        public DlpEnforcePsResponseRuleDetail()
        {
        }

        /// <summary>
        /// Bound to the class through the Woven attribute above. CreateInstance gives a fresh
        /// unmanaged record, and CreateAccessor returns null, so no custom accessor is supplied.
        /// </summary>
        private class RealmHelper : IRealmObjectHelper
        {
            public IRealmObjectBase CreateInstance()
            {
                return new DlpEnforcePsResponseRuleDetail();
            }

            public ManagedAccessor CreateAccessor()
            {
                return null;
            }

            [Preserve]
            public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                // Copies each backing field back through its property setter. The writes reach the
                // realm only if the instance is already managed when this runs; otherwise the
                // setters just store the same value in the field again.
                var detail = (DlpEnforcePsResponseRuleDetail)instance;
                // When skipDefaults is true, a field still at its default is not written. For
                // example, ResponseRuleId 0 and ResponseRuleName null are skipped while PolicyName
                // "A" is written. When skipDefaults is false, every field is written, zeros and
                // nulls included.
                if (!skipDefaults || detail._responseRuleId != 0)
                {
                    detail.ResponseRuleId = detail._responseRuleId;
                }
                if (!skipDefaults || detail._responseRuleName != null)
                {
                    detail.ResponseRuleName = detail._responseRuleName;
                }
                if (!skipDefaults || detail._policyName != null)
                {
                    detail.PolicyName = detail._policyName;
                }
                if (!skipDefaults || detail._type != null)
                {
                    detail.Type = detail._type;
                }
                if (!skipDefaults || detail._description != null)
                {
                    detail.Description = detail._description;
                }
                if (!skipDefaults || detail._responseRuleOrder != 0)
                {
                    detail.ResponseRuleOrder = detail._responseRuleOrder;
                }
            }

            [Preserve]
            public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value)
            {
                // Always returns false with RealmValue.Null, so the realm is given no key to match
                // this record against an existing one.
                value = RealmValue.Null;
                return false;
            }

            [Preserve]
            public RealmHelper()
            {
            }
        }
    }

    /// <summary>
    /// Ordinary unmanaged holder of the four in-use values. Create turns it into a new
    /// DlpEnforcePsResponseRuleInUse.
    /// </summary>
    public sealed class DlpEnforcePsResponseRuleInUseCache : IRealmObjectCache
    {
        public int ResponseRuleId { get; set; }

        public string ResponseRuleName { get; set; }

        public int PolicyId { get; set; }

        public string PolicyName { get; set; }

        public RealmObject Create()
        {
            // The object initializer runs each setter on an unmanaged instance. The values
            // therefore land in the backing fields and PropertyChanged fires once per property,
            // with no realm write here.
            return new DlpEnforcePsResponseRuleInUse()
            {
                ResponseRuleId = ResponseRuleId,
                ResponseRuleName = ResponseRuleName,
                PolicyId = PolicyId,
                PolicyName = PolicyName
            };
        }
    }

    /// <summary>
    /// Follows the same managed and unmanaged property pattern as the detail record and likewise
    /// reports no primary key.
    /// </summary>
    [PreserveAttribute(true, false)]
    [Woven(typeof(DlpEnforcePsResponseRuleInUse.RealmHelper))]
    public sealed class DlpEnforcePsResponseRuleInUse : RealmObject
    {
        private int _responseRuleId;
        private string _responseRuleName;
        private int _policyId;
        private string _policyName;

        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public int ResponseRuleId
        {
            get { return IsManaged ? (int)GetValue("ResponseRuleId") : _responseRuleId; }
            set
            {
                if (!IsManaged)
                {
                    _responseRuleId = value;
                    RaisePropertyChanged("ResponseRuleId");
                    return;
                }
                SetValue("ResponseRuleId", value);
            }
        }

        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string ResponseRuleName
        {
            get { return IsManaged ? (string)GetValue("ResponseRuleName") : _responseRuleName; }
            set
            {
                if (!IsManaged)
                {
                    _responseRuleName = value;
                    RaisePropertyChanged("ResponseRuleName");
                    return;
                }
                SetValue("ResponseRuleName", value);
            }
        }

        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public int PolicyId
        {
            get { return IsManaged ? (int)GetValue("PolicyId") : _policyId; }
            set
            {
                if (!IsManaged)
                {
                    _policyId = value;
                    RaisePropertyChanged("PolicyId");
                    return;
                }
                SetValue("PolicyId", value);
            }
        }

        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string PolicyName
        {
            get { return IsManaged ? (string)GetValue("PolicyName") : _policyName; }
            set
            {
                if (!IsManaged)
                {
                    _policyName = value;
                    RaisePropertyChanged("PolicyName");
                    return;
                }
                SetValue("PolicyName", value);
            }
        }

        [Preserve]
        public DlpEnforcePsResponseRuleInUse()
        {
        }

        private class RealmHelper : IRealmObjectHelper
        {
            public IRealmObjectBase CreateInstance()
            {
                return new DlpEnforcePsResponseRuleInUse();
            }

            public ManagedAccessor CreateAccessor()
            {
                return null;
            }

            [Preserve]
            public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                var inUse = (DlpEnforcePsResponseRuleInUse)instance;
                // The same default rule as the detail helper applies here: a 0 ResponseRuleId or
                // PolicyId, or a null name, is left out when skipDefaults is true.
                if (!skipDefaults || inUse._responseRuleId != 0)
                {
                    inUse.ResponseRuleId = inUse._responseRuleId;
                }
                if (!skipDefaults || inUse._responseRuleName != null)
                {
                    inUse.ResponseRuleName = inUse._responseRuleName;
                }
                if (!skipDefaults || inUse._policyId != 0)
                {
                    inUse.PolicyId = inUse._policyId;
                }
                if (!skipDefaults || inUse._policyName != null)
                {
                    inUse.PolicyName = inUse._policyName;
                }
            }

            [Preserve]
            public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value)
            {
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
