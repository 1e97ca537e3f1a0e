/*
 * Persists one key/value row of a session's client-control settings as a Realm object, linked to
 * its session by ParentId and placed by OrderedIndex. Every property works the same way. While the
 * object is unmanaged it reads and writes a private backing field and raises PropertyChanged
 * itself. Once the object is added to a Realm, it reads and writes the stored column through
 * GetValue and SetValue. The nested RealmHelper lets Realm create instances, and on add it copies
 * the backing fields into storage through those same setters.
 */
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Sep;

/// <summary>
/// SEP Session Information - Client Control
/// </summary>
/// <remarks>
/// This class stores key/value data associated with a client session.  All settings are science controlled configed in the session-specific sccwincfg.xml.</remarks>
[Preserve(AllMembers = true)]
[Woven(typeof(RealmHelper))]
public sealed class SepAgentCcValue : RealmObject
{
    /// <summary>
    /// These fields hold values only while the object is unmanaged; after it is added to a Realm
    /// the getters ignore them and read the stored columns.
    /// </summary>
    private string _parentId;
    private int _orderedIndex;
    private string _name;
    private string _strType;
    private string _str;

    /// <summary>
    /// Associated SEP session ID
    /// </summary>
    [Indexed]
    [DoNotNotify]
    [Preserve]
    [WovenProperty]
    public string ParentId
    {
        get => IsManaged ? (string)GetValue(nameof(ParentId)) : _parentId;
        set
        {
            // On the unmanaged path the setter raises PropertyChanged by hand, because
            // [DoNotNotify] stops the property-changed weaver from adding its own notification; on
            // the managed path notification is left to Realm.
            if (!IsManaged)
            {
                _parentId = value;
                RaisePropertyChanged(nameof(ParentId));
                return;
            }
            SetValue(nameof(ParentId), value);
        }
    }

    /// <summary>
    /// Order these key/value settings were defined in the sccwincfg.xml.  This is necessary since entries note their parent entries by index.
    /// </summary>
    [DoNotNotify]
    [Preserve]
    [WovenProperty]
    public int OrderedIndex
    {
        // Nothing here enforces uniqueness, so two rows of one session can carry the same
        // OrderedIndex.
        get => IsManaged ? (int)GetValue(nameof(OrderedIndex)) : _orderedIndex;
        set
        {
            if (!IsManaged)
            {
                _orderedIndex = value;
                RaisePropertyChanged(nameof(OrderedIndex));
                return;
            }
            SetValue(nameof(OrderedIndex), value);
        }
    }

    /// <summary>
    /// Element name
    /// </summary>
    /// <list>
    /// <item><c>classname</c></item>
    /// <item><c>classguid</c></item>
    /// <item><c>section</c></item>
    /// <item><c>entry</c></item>
    /// </list>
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
    /// Element data type
    /// </summary>
    /// <remarks>Union allows Str, DWord, or Binary</remarks>
    [DoNotNotify]
    [Preserve]
    [WovenProperty]
    public string StrType
    {
        get => IsManaged ? (string)GetValue(nameof(StrType)) : _strType;
        set
        {
            if (!IsManaged)
            {
                _strType = value;
                RaisePropertyChanged(nameof(StrType));
                return;
            }
            SetValue(nameof(StrType), value);
        }
    }

    /// <summary>
    /// Element data value
    /// </summary>
    [DoNotNotify]
    [Preserve]
    [WovenProperty]
    public string Str
    {
        get => IsManaged ? (string)GetValue(nameof(Str)) : _str;
        set
        {
            if (!IsManaged)
            {
                _str = value;
                RaisePropertyChanged(nameof(Str));
                return;
            }
            SetValue(nameof(Str), value);
        }
    }

    /// <summary>
    /// Builds a new unmanaged instance from the current values. On a managed source the getters
    /// read from Realm, so the copy holds plain values and can be edited without a write
    /// transaction.
    /// </summary>
    public SepAgentCcValue Clone()
    {
        return new SepAgentCcValue
        {
            ParentId = ParentId,
            OrderedIndex = OrderedIndex,
            Name = Name,
            StrType = StrType,
            Str = Str,
        };
    }

    #region RealmHelper
    /// <summary>
    /// The Woven attribute names this helper. Realm uses it to create instances and to copy an
    /// unmanaged object's fields into storage when the object is added.
    /// </summary>
    private class RealmHelper : Realms.Weaving.IRealmObjectHelper
    {
        public IRealmObjectBase CreateInstance()
        {
            return new SepAgentCcValue();
        }

        public ManagedAccessor CreateAccessor()
        {
            return null;
        }

        [Preserve]
        public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
        {
            // By this point the object is managed, so each setter takes the SetValue path. With
            // skipDefaults set, null strings and an OrderedIndex of 0 are not written and the
            // stored column keeps its own default; without it every field is written.
            var obj = (SepAgentCcValue)instance;
            if (!skipDefaults || obj._parentId is not null) obj.ParentId = obj._parentId;
            if (!skipDefaults || obj._orderedIndex != default) obj.OrderedIndex = obj._orderedIndex;
            if (!skipDefaults || obj._name is not null) obj.Name = obj._name;
            if (!skipDefaults || obj._strType is not null) obj.StrType = obj._strType;
            if (!skipDefaults || obj._str is not null) obj.Str = obj._str;
        }

        [Preserve]
        public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value)
        {
            // This type has no primary key, so adding the same values twice gives two separate
            // rows.
            value = RealmValue.Null;
            return false;
        }
    }
    #endregion
}
