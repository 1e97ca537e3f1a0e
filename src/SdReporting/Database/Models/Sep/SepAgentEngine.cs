/*
 * Stores one engine component's name and version as a Realm row without a primary key.
 * SepAgentEngineCache carries the two strings, and its Create returns a new unmanaged
 * SepAgentEngine; both types have constructors that set the same pair. While unmanaged, the
 * properties use private fields and raise PropertyChanged. Once added to a Realm they read and
 * write stored columns, which the nested RealmHelper fills from those fields on add.
 */
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Sep;

public sealed class SepAgentEngineCache : IRealmObjectCache
{
    public string Name { get; set; }
    public string Version { get; set; }

    /// <summary>
    /// Returns a new unmanaged engine each time; Create does not add it to any Realm.
    /// </summary>
    public RealmObject Create()
    {
        return new SepAgentEngine { Name = Name, Version = Version };
    }


    #region Constructors
    public SepAgentEngineCache() { }

    public SepAgentEngineCache(string name, string version)
    {
        Name = name;
        Version = version;
    }
    #endregion
}


/// <summary>
/// SEP Agent Info - Component Versions
/// </summary>
/// <remarks>The SEP engine component names and versions.</remarks>
[Preserve(AllMembers = true)]
[Woven(typeof(RealmHelper))]
public sealed class SepAgentEngine : RealmObject
{
    private string _name;
    private string _version;

    /// <summary>
    /// Engine name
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
    /// Engine version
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


    #region Constructors
    /// <summary>
    /// Realm needs a public parameterless constructor, and RealmHelper.CreateInstance calls it.
    /// </summary>
    public SepAgentEngine() { }

    /// <summary>
    /// Sets both values through the properties, so each assignment on this unmanaged object raises
    /// PropertyChanged.
    /// </summary>
    public SepAgentEngine(string name, string version)
    {
        Name = name;
        Version = version;
    }
    #endregion


    #region Instance methods
    /// <summary>
    /// Returns an unmanaged copy; from a managed source the values are read from the stored
    /// columns.
    /// </summary>
    public SepAgentEngine Clone()
    {
        return new SepAgentEngine { Name = Name, Version = Version };
    }
    #endregion

    #region RealmHelper
    private class RealmHelper : Realms.Weaving.IRealmObjectHelper
    {
        public IRealmObjectBase CreateInstance()
        {
            return new SepAgentEngine();
        }

        public ManagedAccessor CreateAccessor()
        {
            return null;
        }

        [Preserve]
        public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
        {
            var obj = (SepAgentEngine)instance;
            // With skipDefaults set, a null name or version is left unwritten.
            if (!skipDefaults || obj._name is not null) obj.Name = obj._name;
            if (!skipDefaults || obj._version is not null) obj.Version = obj._version;
        }

        [Preserve]
        public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value)
        {
            // This type has no primary key, so the same engine name and version added twice gives
            // two rows.
            value = RealmValue.Null;
            return false;
        }
    }
    #endregion
}
