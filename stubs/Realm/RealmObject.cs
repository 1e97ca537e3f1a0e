// Stand-in for the Realm package: the model base classes (RealmObject, EmbeddedObject), the
// interfaces woven models implement (IRealmObjectBase, Realms.Weaving.IRealmObjectHelper) and Freeze.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Realms.Exceptions;

namespace Realms
{
    public interface IRealmObjectBase
    {
        bool IsManaged { get; }

        bool IsValid { get; }

        Realm Realm { get; }
    }

    /// <summary>Returned by a helper's CreateAccessor; the helpers here return none.</summary>
    public abstract class ManagedAccessor { }

    /// <summary>
    /// Base of every stored model. Unmanaged, a model keeps its values in its own fields. Added to a
    /// Realm it becomes managed: plain (auto-property) models still hold their values in their
    /// fields, which the store reads on commit; woven models switch to GetValue/SetValue, whose
    /// values live in this object's managed value table.
    /// </summary>
    public abstract class RealmObjectBase : IRealmObjectBase, INotifyPropertyChanged
    {
        internal RealmStore Store;
        internal Realm BoundRealm;
        internal long RowId;
        internal bool Removed;
        internal Dictionary<string, object> ManagedValues;

        protected RealmObjectBase()
        {
            // Get-only IList<T> properties start as empty lists, so callers can Add to them
            // before and after the object is added.
            TypeMeta.Of(GetType()).InitLists(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsManaged => Store != null;

        /// <summary>Managed, not removed or rolled back, and its Realm still open.</summary>
        public bool IsValid => IsManaged && !Removed && Realm?.IsClosed == false;

        /// <summary>
        /// The Realm the object was read or added through; when that instance is closed, another
        /// open instance on the same file.
        /// </summary>
        public Realm Realm => Store?.InstanceFor(BoundRealm);

        protected RealmValue GetValue(string propertyName)
        {
            lock (Store.Sync)
            {
                if (ManagedValues != null && ManagedValues.TryGetValue(propertyName, out var value))
                    return RealmValue.FromObject(value);
            }
            return RealmValue.FromObject(TypeMeta.Of(GetType()).DefaultOf(propertyName));
        }

        protected void SetValue(string propertyName, RealmValue value)
        {
            Store.SetValue(this, propertyName, value, false);
        }

        /// <summary>Sets the primary key: fails if another stored object already has the value.</summary>
        protected void SetValueUnique(string propertyName, RealmValue value)
        {
            Store.SetValue(this, propertyName, value, true);
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(propertyName);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>A stored model with its own table.</summary>
    public abstract class RealmObject : RealmObjectBase { }

    /// <summary>A model stored inside its parent object, with no table of its own.</summary>
    public abstract class EmbeddedObject : RealmObjectBase { }

    public static class FrozenObjectsExtensions
    {
        /// <summary>
        /// Returns the object for use after its Realm is closed. Values stay readable here, as they
        /// are held by the object itself, so the same object is returned.
        /// </summary>
        public static T Freeze<T>(this T realmObj) where T : IRealmObjectBase
        {
            if (realmObj is RealmObjectBase { IsManaged: true, Removed: true })
                throw new RealmException("Can't freeze an object that was removed from its Realm.");
            return realmObj;
        }
    }
}

namespace Realms.Weaving
{
    /// <summary>Per-model helper named by [Woven]: creates instances and copies values into a Realm.</summary>
    public interface IRealmObjectHelper
    {
        IRealmObjectBase CreateInstance();

        ManagedAccessor CreateAccessor();

        void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults);

        bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value);
    }
}
