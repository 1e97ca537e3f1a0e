/*
 * Defines a Realm-stored record holding one nullable string, plus a nested helper that Realm uses
 * to build instances and copy values into the database. Before the object is added to a realm, the
 * value lives in a private field; afterwards it is read and written through Realm's GetValue and
 * SetValue.
 */
using Realms;

namespace Diag.Database.Models.DalreLin
{
    [global::Realms.WovenAttribute(typeof(RealmHelper))]
    [global::Realms.Preserve(AllMembers = true, Conditional = false)]
    public sealed class SdCmdLineArg : RealmObject
    {
#pragma warning disable CS8632 // The annotation for nullable reference types should only be used in code within a '#nullable' annotations context.
        [PropertyChanged.DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string? Name
        {
            // A detached object has no row to read, so the backing field answers; once managed,
            // the stored column is used and the field is ignored.
            get => IsManaged ? (string?)GetValue(nameof(Name)) : _Name;
            set
            {
                if (!this.IsManaged)
                {
                    _Name = value;
                    RaisePropertyChanged(nameof(Name));
                    return;
                }

                SetValue(nameof(Name), value);
            }
        }
        string? _Name;
#pragma warning restore CS8632 // The annotation for nullable reference types should only be used in code within a '#nullable' annotations context.

        [Preserve]
        public SdCmdLineArg()
        {
        }

        #region redundant code to make Realms stop dumping exceptions in System.Diagnostics Output
        private class RealmHelper : global::Realms.Weaving.IRealmObjectHelper
        {
            public global::Realms.IRealmObjectBase CreateInstance() => new SdCmdLineArg();
            public ManagedAccessor CreateAccessor() => null;
            [Preserve]
            public void CopyToRealm(global::Realms.IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                var obj = (SdCmdLineArg)instance;
                // With skipDefaults set, a null field is not written, so the column keeps its
                // current value; otherwise even null is written.
                if (!skipDefaults || obj._Name is not null)
                    obj.Name = obj._Name;
            }

            [Preserve]
            public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out global::Realms.RealmValue value)
            {
                value = global::Realms.RealmValue.Null;
                return false;
            }

            [Preserve]
            public RealmHelper()
            {
            }
        }
        #endregion
    }
}
