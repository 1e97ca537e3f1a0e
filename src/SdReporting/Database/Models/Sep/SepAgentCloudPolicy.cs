/*
 * Stores a received cloud policy as a Realm row holding its name, version, receive time and JSON
 * body. SepAgentCloudPolicyCache is a plain holder, and its Create builds a new unmanaged
 * SepAgentCloudPolicy from its four values. The policy's properties use private fields until the
 * object is added to a Realm, then the stored columns. The nested RealmHelper copies the fields
 * over on add, and Clone gives back a detached unmanaged copy.
 */
using PropertyChanged;
using Realms;
using System;

namespace Diag.Database.Models.Sep;

/// <summary>
/// Plain auto-properties with no tie to Realm; they are copied into a fresh policy object on each
/// Create call.
/// </summary>
public sealed class SepAgentCloudPolicyCache : IRealmObjectCache
{
    public string Name { get; set; }
    public string Version { get; set; }
    public DateTimeOffset Received { get; set; }
    public string Json { get; set; }

    /// <summary>
    /// Each call returns a new unmanaged object; Create does not add it to any Realm.
    /// </summary>
    public RealmObject Create()
    {
        return new SepAgentCloudPolicy { Name = Name, Version = Version, Received = Received, Json = Json };
    }
}

/// <summary>
/// SEP Cloud Policy
/// </summary>
/// <remarks>
/// The SEP policy is unknown to us.  All vendor documentation references the ADMH policy which is deprecated and no longer
/// works after <c>January 1, 2016</c>.
/// </remarks>
[Preserve(AllMembers = true)]
[Woven(typeof(RealmHelper))]
public sealed class SepAgentCloudPolicy : RealmObject
{
    private string _name;
    private string _version;
    /// <summary>
    /// DateTimeOffset is a value type, so an unset Received is default(DateTimeOffset), the minimum
    /// value with a zero offset, rather than null.
    /// </summary>
    private DateTimeOffset _received;
    private string _json;

    /// <summary>
    /// Policy name
    /// </summary>
    [DoNotNotify]
    [Preserve]
    [WovenProperty]
    public string Name
    {
        get => IsManaged ? (string)GetValue(nameof(Name)) : _name;
        set
        {
            if (!IsManaged)
            {
                _name = value;
                RaisePropertyChanged(nameof(Name));
                return;
            }
            SetValue(nameof(Name), value);
        }
    }

    /// <summary>
    /// Policy version
    /// </summary>
    [DoNotNotify]
    [Preserve]
    [WovenProperty]
    public string Version
    {
        get => IsManaged ? (string)GetValue(nameof(Version)) : _version;
        set
        {
            if (!IsManaged)
            {
                _version = value;
                RaisePropertyChanged(nameof(Version));
                return;
            }
            SetValue(nameof(Version), value);
        }
    }

    /// <summary>
    /// Policy time received
    /// </summary>
    [DoNotNotify]
    [Preserve]
    [WovenProperty]
    public DateTimeOffset Received
    {
        get => IsManaged ? (DateTimeOffset)GetValue(nameof(Received)) : _received;
        set
        {
            if (!IsManaged)
            {
                _received = value;
                RaisePropertyChanged(nameof(Received));
                return;
            }
            SetValue(nameof(Received), value);
        }
    }

    /// <summary>
    /// Policy content
    /// </summary>
    [DoNotNotify]
    [Preserve]
    [WovenProperty]
    public string Json
    {
        get => IsManaged ? (string)GetValue(nameof(Json)) : _json;
        set
        {
            if (!IsManaged)
            {
                _json = value;
                RaisePropertyChanged(nameof(Json));
                return;
            }
            SetValue(nameof(Json), value);
        }
    }

    /// <summary>
    /// Copies the current values into a new unmanaged policy; from a managed source the getters
    /// read the stored columns.
    /// </summary>
    public SepAgentCloudPolicy Clone()
    {
        return new SepAgentCloudPolicy
        {
            Name = Name,
            Version = Version,
            Received = Received,
            Json = Json,
        };
    }

    #region RealmHelper
    private class RealmHelper : Realms.Weaving.IRealmObjectHelper
    {
        public IRealmObjectBase CreateInstance()
        {
            return new SepAgentCloudPolicy();
        }

        public ManagedAccessor CreateAccessor()
        {
            return null;
        }

        [Preserve]
        public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
        {
            var obj = (SepAgentCloudPolicy)instance;
            if (!skipDefaults || obj._name is not null) obj.Name = obj._name;
            if (!skipDefaults || obj._version is not null) obj.Version = obj._version;
            // Received has no null state to test, so it is written even when skipDefaults is set,
            // unlike the string fields.
            obj.Received = obj._received;
            if (!skipDefaults || obj._json is not null) obj.Json = obj._json;
        }

        [Preserve]
        public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value)
        {
            // This type has no primary key, so a policy with the same name and version added twice
            // is stored as two rows.
            value = RealmValue.Null;
            return false;
        }
    }
    #endregion
}
