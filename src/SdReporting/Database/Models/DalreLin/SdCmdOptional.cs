/*
 * Stores an optional command record with a run flag, a title and a command string.
 * SdCmdOptionalCache holds these values as plain properties, and its Create copies them into a
 * new, detached SdCmdOptional. That object keeps each value in a private field until it is added
 * to a realm; the nested helper's CopyToRealm then moves the fields into the realm-backed
 * properties, which from then on read and write through GetValue and SetValue.
 */
using Realms;

namespace Diag.Database.Models.DalreLin
{
    /// <summary>
    /// Property bag with no Realm ties; Create copies all three values one to one into a new
    /// SdCmdOptional that no realm manages yet.
    /// </summary>
    public sealed class SdCmdOptionalCache : IRealmObjectCache
    {
#pragma warning disable CS8632 // The annotation for nullable reference types should only be used in code within a '#nullable' annotations context.
        public bool WasRun { get; set; }
        public string? Title { get; set; }
        public string? Cmd { get; set; }
#pragma warning restore CS8632 // The annotation for nullable reference types should only be used in code within a '#nullable' annotations context.

        public RealmObject Create()
        {
            return new SdCmdOptional
            {
                WasRun = WasRun,
                Title = Title,
                Cmd = Cmd
            };
        }
    }

    [global::Realms.WovenAttribute(typeof(RealmHelper))]
    [global::Realms.Preserve(AllMembers = true, Conditional = false)]
    public sealed class SdCmdOptional : global::Realms.RealmObject
    {
        [PropertyChanged.DoNotNotify]
        [Preserve]
        [WovenProperty]
        public bool WasRun
        {
            // When unmanaged, the field answers; when managed, the stored value is cast to bool,
            // so the column must hold a boolean.
            get => IsManaged ? (bool)GetValue(nameof(WasRun)) : _WasRun;
            set
            {
                if (!this.IsManaged)
                {
                    _WasRun = value;
                    RaisePropertyChanged(nameof(WasRun));
                    return;
                }

                SetValue(nameof(WasRun), value);
            }
        }
        bool _WasRun;

#pragma warning disable CS8632 // The annotation for nullable reference types should only be used in code within a '#nullable' annotations context.
        [PropertyChanged.DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string? Title
        {
            get => IsManaged ? (string?)GetValue(nameof(Title)) : _Title;
            set
            {
                if (!this.IsManaged)
                {
                    _Title = value;
                    RaisePropertyChanged(nameof(Title));
                    return;
                }

                SetValue(nameof(Title), value);
            }
        }
        string? _Title;

        [PropertyChanged.DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string? Cmd
        {
            get => IsManaged ? (string?)GetValue(nameof(Cmd)) : _Cmd;
            set
            {
                if (!this.IsManaged)
                {
                    _Cmd = value;
                    RaisePropertyChanged(nameof(Cmd));
                    return;
                }

                SetValue(nameof(Cmd), value);
            }
        }
        string? _Cmd;
        #pragma warning restore CS8632 // The annotation for nullable reference types should only be used in code within a '#nullable' annotations context.

        [Preserve]
        public SdCmdOptional()
        {
        }

        #region redundant code to make Realms stop dumping exceptions in System.Diagnostics Output
        private class RealmHelper : global::Realms.Weaving.IRealmObjectHelper
        {
            public global::Realms.IRealmObjectBase CreateInstance() => new SdCmdOptional();
            public ManagedAccessor CreateAccessor() => null;
            [Preserve]
            public void CopyToRealm(global::Realms.IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                SdCmdOptional obj = (SdCmdOptional)instance;
                // Under skipDefaults a false flag is not written, leaving the stored column as it
                // is; only true is copied. Without skipDefaults the field is always written.
                if (!skipDefaults || obj._WasRun)
                    obj.WasRun = obj._WasRun;
                if (!skipDefaults || obj._Title is not null)
                    obj.Title = obj._Title;
                if (!skipDefaults || obj._Cmd is not null)
                    obj.Cmd = obj._Cmd;
            }

            [Preserve]
            public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out global::Realms.RealmValue value)
            {
                // No primary key is declared, so lookup always fails with a null value.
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
