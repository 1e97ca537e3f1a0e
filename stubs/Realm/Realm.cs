// Stand-in for the Realm package: Realm (one open instance on a database file), its
// configuration, write transactions and the schema the Database page lists.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MongoDB.Bson;
using Realms.Exceptions;
using Realms.Schema;

namespace Realms
{
    public abstract class RealmConfigurationBase
    {
        public string DatabasePath { get; }

        public bool IsReadOnly { get; set; }

        public ulong SchemaVersion { get; set; }

        protected RealmConfigurationBase(string path)
        {
            DatabasePath = Path.GetFullPath(string.IsNullOrEmpty(path) ? "default.realm" : path);
        }
    }

    public class RealmConfiguration : RealmConfigurationBase
    {
        public RealmConfiguration(string optionalPath = null) : base(optionalPath) { }
    }

    /// <summary>Old and new Realm during a schema migration.</summary>
    public sealed class Migration
    {
        public Realm OldRealm { get; }

        public Realm NewRealm { get; }

        internal Migration(Realm oldRealm, Realm newRealm)
        {
            OldRealm = oldRealm;
            NewRealm = newRealm;
        }
    }

    public enum TransactionState
    {
        Running,
        Committing,
        RollingBack,
        Succeeded,
        Failed,
    }

    /// <summary>A write transaction: Commit writes the file, Rollback (or Dispose while running) drops the changes.</summary>
    public class Transaction : IDisposable
    {
        private readonly Realm _realm;

        public TransactionState State { get; private set; } = TransactionState.Running;

        internal Transaction(Realm realm) => _realm = realm;

        public void Commit()
        {
            EnsureRunning();
            State = TransactionState.Committing;
            try
            {
                _realm.Store.EndWrite(commit: true);
                State = TransactionState.Succeeded;
            }
            catch
            {
                State = TransactionState.Failed;
                throw;
            }
        }

        public void Rollback()
        {
            EnsureRunning();
            State = TransactionState.RollingBack;
            _realm.Store.EndWrite(commit: false);
        }

        public void Dispose()
        {
            if (State == TransactionState.Running)
                Rollback();
        }

        private void EnsureRunning()
        {
            if (State != TransactionState.Running)
                throw new RealmInvalidTransactionException("The transaction has already ended (" + State + ").");
        }
    }

    /// <summary>
    /// One open instance on a database file. Every instance on the same path shares one store, so a
    /// second instance sees what the first committed; the store is written to the file on commit.
    /// </summary>
    public sealed class Realm : IDisposable
    {
        internal RealmStore Store { get; }

        private Transaction _transaction;

        public RealmConfigurationBase Config { get; }

        public bool IsClosed { get; private set; }

        public RealmSchema Schema => new RealmSchema(Store.SchemaTypes());

        private Realm(RealmConfigurationBase config, RealmStore store)
        {
            Config = config;
            Store = store;
        }

        public static Realm GetInstance(RealmConfigurationBase config = null)
        {
            config ??= new RealmConfiguration();
            return RealmStore.Open(config, store => new Realm(config, store));
        }

        /// <summary>Deletes the database file; fails while an instance on it is open.</summary>
        public static void DeleteRealm(RealmConfigurationBase configuration) => RealmStore.Delete(configuration.DatabasePath);

        public Transaction BeginWrite()
        {
            EnsureOpen();
            if (Config.IsReadOnly)
                throw new RealmInvalidTransactionException("Can't write to a Realm opened read-only: " + Config.DatabasePath);
            Store.BeginWrite();
            return _transaction = new Transaction(this);
        }

        /// <summary>Runs the action in a write transaction and commits it.</summary>
        public void Write(Action action)
        {
            using var transaction = BeginWrite();
            action();
            transaction.Commit();
        }

        /// <summary>Reads changes another process wrote to the file. True if anything was reloaded.</summary>
        public bool Refresh()
        {
            EnsureOpen();
            return Store.ReloadIfChanged();
        }

        public T Add<T>(T obj, bool update = false) where T : IRealmObjectBase
        {
            EnsureOpen();
            Store.Add(this, (RealmObjectBase)(object)obj, update);
            return obj;
        }

        public IQueryable<T> All<T>() where T : IRealmObjectBase
        {
            EnsureOpen();
            return new StoreView<T>(this).AsQueryable();
        }

        public T Find<T>(long? primaryKey) where T : IRealmObjectBase => FindByKey<T>(primaryKey);

        public T Find<T>(string primaryKey) where T : IRealmObjectBase => FindByKey<T>(primaryKey);

        public T Find<T>(ObjectId? primaryKey) where T : IRealmObjectBase => FindByKey<T>(primaryKey);

        public T Find<T>(Guid? primaryKey) where T : IRealmObjectBase => FindByKey<T>(primaryKey);

        private T FindByKey<T>(object key)
        {
            EnsureOpen();
            return (T)(object)Store.Find(this, typeof(T), key);
        }

        public void Dispose()
        {
            if (IsClosed)
                return;
            // A write left running is rolled back, so the file's write lock is released.
            if (_transaction?.State == TransactionState.Running)
                _transaction.Rollback();
            IsClosed = true;
            Store.Close(this);
        }

        private void EnsureOpen()
        {
            if (IsClosed)
                throw new ObjectDisposedException(nameof(Realm), "The Realm is closed: " + Config.DatabasePath);
        }

        /// <summary>The stored objects of one type, read afresh on each enumeration.</summary>
        private sealed class StoreView<T> : IEnumerable<T>
        {
            private readonly Realm _realm;

            public StoreView(Realm realm) => _realm = realm;

            public IEnumerator<T> GetEnumerator()
            {
                if (_realm.IsClosed)
                    throw new ObjectDisposedException(nameof(Realm), "The Realm is closed: " + _realm.Config.DatabasePath);
                return _realm.Store.Snapshot(_realm, typeof(T)).Cast<T>().GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}

namespace Realms.Schema
{
    /// <summary>The object types of a Realm: the registered default types and the types stored in the file.</summary>
    public sealed class RealmSchema : IEnumerable<ObjectSchema>
    {
        private readonly List<ObjectSchema> _objects;

        internal RealmSchema(IEnumerable<Type> types)
        {
            _objects = types.Select(t => new ObjectSchema(TypeMeta.Of(t))).ToList();
        }

        /// <summary>Registers model types, so files holding them can be read and their tables listed.</summary>
        public static void AddDefaultTypes(IEnumerable<Type> types) => TypeMeta.Register(types);

        public IEnumerator<ObjectSchema> GetEnumerator() => _objects.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>One object type: its name and stored properties.</summary>
    public sealed class ObjectSchema : IEnumerable<Property>
    {
        private readonly List<Property> _properties;

        public string Name { get; }

        internal ObjectSchema(TypeMeta meta)
        {
            Name = meta.Type.Name;
            _properties = meta.Props.Select(p => new Property(p.Name)).ToList();
        }

        public IEnumerator<Property> GetEnumerator() => _properties.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public readonly struct Property
    {
        public string Name { get; }

        internal Property(string name) => Name = name;
    }
}
