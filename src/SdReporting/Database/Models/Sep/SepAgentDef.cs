/*
 * Stores one program-definition entry, a .def file name with its sequence or completion text, as a
 * Realm row without a primary key. SepAgentDefCache holds the same two strings, and its Create
 * builds a new unmanaged SepAgentDef from them. The properties use private fields until the object
 * is added to a Realm, then the stored columns. The nested RealmHelper copies the fields over on
 * add.
 */
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Sep;

public sealed class SepAgentDefCache : IRealmObjectCache
{
    public string Name { get; set; }
    public string Sequence { get; set; }

    /// <summary>
    /// Each call builds a separate unmanaged object; Create does not add it to any Realm.
    /// </summary>
    public RealmObject Create()
    {
        return new SepAgentDef { Name = Name, Sequence = Sequence };
    }


    #region Constructors
    public SepAgentDefCache() { }

    public SepAgentDefCache(string name, string sequence)
    {
        Name = name;
        Sequence = sequence;
    }
    #endregion
}


/// <summary>
/// SEP Agent Info - Programdefs
/// </summary>
/// <remarks>The dotsys completion percentage and currently loaded program definitions.</remarks>
[Preserve(AllMembers = true)]
[Woven(typeof(RealmHelper))]
public sealed class SepAgentDef : RealmObject
{
    private string _name;
    private string _sequence;

    /// <summary>
    /// SEP .def file name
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
    /// Sequence number <b>SEQ#</b> or completion percentage
    /// </summary>
    /// <remarks>Not a number since it contains %</remarks>
    [DoNotNotify]
    [Preserve]
    [WovenProperty]
    public string Sequence
    {
        get => IsManaged ? (string)GetValue(nameof(Sequence)) : _sequence;
        set
        {
            if (!IsManaged)
            {
                _sequence = value;
                RaisePropertyChanged(nameof(Sequence));
                return;
            }
            SetValue(nameof(Sequence), value);
        }
    }


    #region Instance methods
    /// <summary>
    /// Copies the current name and sequence into a new unmanaged entry, reading stored columns if
    /// the source is managed.
    /// </summary>
    public SepAgentDef Clone()
    {
        return new SepAgentDef { Name = Name, Sequence = Sequence };
    }
    #endregion

    #region Constructors
    /// <summary>
    /// Realm needs a public parameterless constructor, and RealmHelper.CreateInstance calls it.
    /// </summary>
    public SepAgentDef() { }

    /// <summary>
    /// Assigns through the properties, so on this new unmanaged object each assignment stores the
    /// field and raises PropertyChanged.
    /// </summary>
    public SepAgentDef(string name, string sequence)
    {
        Name = name;
        Sequence = sequence;
    }
    #endregion

    #region RealmHelper
    private class RealmHelper : Realms.Weaving.IRealmObjectHelper
    {
        public IRealmObjectBase CreateInstance()
        {
            return new SepAgentDef();
        }

        public ManagedAccessor CreateAccessor()
        {
            return null;
        }

        [Preserve]
        public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
        {
            var obj = (SepAgentDef)instance;
            // With skipDefaults set, null strings are not written.
            if (!skipDefaults || obj._name is not null) obj.Name = obj._name;
            if (!skipDefaults || obj._sequence is not null) obj.Sequence = obj._sequence;
        }

        [Preserve]
        public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value)
        {
            // This type has no primary key, so repeated entries with the same name become separate
            // rows.
            value = RealmValue.Null;
            return false;
        }
    }
    #endregion
}
