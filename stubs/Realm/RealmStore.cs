// Stand-in for the Realm package: the object store behind every Realm instance on one file.
// File format (this stand-in's own): a sequence of BSON documents, a header
// {format, schemaVersion, nextRowId} then one {type, rows:[...]} per stored type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using Realms.Exceptions;

namespace Realms
{
    internal sealed class RealmStore
    {
        private const string Format = "Realms.StandIn/1";
        private static readonly Dictionary<string, RealmStore> _stores = new Dictionary<string, RealmStore>(StringComparer.OrdinalIgnoreCase);

        private sealed class Table
        {
            public string Name;
            public TypeMeta Meta;             // null for a type not known to this process
            public readonly List<RealmObjectBase> Rows = new List<RealmObjectBase>();
            public readonly Dictionary<object, RealmObjectBase> ByKey = new Dictionary<object, RealmObjectBase>();
            public byte[] Saved;              // a table of a type not known here, as read
            // Each row as last written; a row handed out or changed since is written again.
            public readonly Dictionary<RealmObjectBase, byte[]> RowBytes = new Dictionary<RealmObjectBase, byte[]>(ReferenceEqualityComparer.Instance);
        }

        public readonly object Sync = new object();
        private readonly string _path;
        private readonly List<Realm> _open = new List<Realm>();
        private Dictionary<string, Table> _tables = new Dictionary<string, Table>();
        private ulong _schemaVersion;
        private long _nextRowId = 1;
        private (long Length, DateTime Written)? _fileStamp;
        private readonly SemaphoreSlim _writeLock = new SemaphoreSlim(1, 1);
        private int _writeOwner;
        private int _writeDepth;
        private bool _loading;

        private RealmStore(string path) => _path = path;

        // ---- instances -------------------------------------------------------------------------

        public static Realm Open(RealmConfigurationBase config, Func<RealmStore, Realm> create)
        {
            RealmStore store;
            lock (_stores)
            {
                if (!_stores.TryGetValue(config.DatabasePath, out store))
                    _stores[config.DatabasePath] = store = new RealmStore(config.DatabasePath);
            }
            lock (store.Sync)
            {
                var exists = File.Exists(store._path);
                if (!exists && config.IsReadOnly)
                    throw new RealmException("Can't open the Realm read-only, the file does not exist: " + store._path);
                if (store._open.Count == 0 || store._fileStamp == null)
                    store.ReloadIfChanged();
                if (store._schemaVersion > config.SchemaVersion && exists)
                    throw new RealmException($"Provided schema version {config.SchemaVersion} is less than last set version {store._schemaVersion}: {store._path}");
                if (store._schemaVersion < config.SchemaVersion && exists && config.IsReadOnly)
                    throw new RealmMigrationNeededException($"The file has schema version {store._schemaVersion} and is opened read-only at {config.SchemaVersion}: {store._path}");
                if (!config.IsReadOnly && (!exists || store._schemaVersion != config.SchemaVersion))
                {
                    store._schemaVersion = config.SchemaVersion;
                    store.Save();
                }
                var realm = create(store);
                store._open.Add(realm);
                return realm;
            }
        }

        public void Close(Realm realm)
        {
            lock (Sync)
                _open.Remove(realm);
        }

        public Realm InstanceFor(Realm bound)
        {
            lock (Sync)
                return bound is { IsClosed: false } ? bound : _open.LastOrDefault() ?? bound;
        }

        public static void Delete(string path)
        {
            path = Path.GetFullPath(path);
            lock (_stores)
            {
                if (_stores.TryGetValue(path, out var store))
                {
                    lock (store.Sync)
                    {
                        if (store._open.Count > 0)
                            throw new RealmException("Can't delete a Realm that is open: " + path);
                        store.Invalidate();
                    }
                    _stores.Remove(path);
                }
                File.Delete(path);
            }
        }

        public IEnumerable<Type> SchemaTypes()
        {
            lock (Sync)
                return TypeMeta.Registered.Where(t => !t.IsAbstract)
                    .Concat(_tables.Values.Where(t => t.Meta != null).Select(t => t.Meta.Type))
                    .Distinct().OrderBy(t => t.Name).ToList();
        }

        // ---- transactions ----------------------------------------------------------------------

        /// <summary>One writer at a time per file; a thread already writing may nest.</summary>
        public void BeginWrite()
        {
            var me = Environment.CurrentManagedThreadId;
            // A thread that already holds this file's write lock only counts one level deeper and
            // returns. Realm itself throws RealmInvalidTransactionException when BeginWrite is
            // called on a Realm already in a write transaction, so this nesting works only in this
            // stub.
            if (_writeDepth > 0 && _writeOwner == me)
            {
                _writeDepth++;
                return;
            }
            _writeLock.Wait();
            _writeOwner = me;
            _writeDepth = 1;
            lock (Sync)
                ReloadIfChanged();
        }

        public void EndWrite(bool commit)
        {
            try
            {
                lock (Sync)
                {
                    if (commit)
                        Save();
                    else
                    {
                        // Rolling back drops every change since the last commit by reading the file again.
                        _fileStamp = null;
                        ReloadIfChanged();
                    }
                }
            }
            finally
            {
                if (--_writeDepth == 0)
                {
                    _writeOwner = 0;
                    _writeLock.Release();
                }
            }
        }

        private void EnsureWriting()
        {
            if (!_loading && _writeDepth == 0)
                throw new RealmInvalidTransactionException("Cannot modify managed objects outside of a write transaction.");
        }

        // ---- objects ---------------------------------------------------------------------------

        private Table TableOf(TypeMeta meta)
        {
            if (!_tables.TryGetValue(meta.FullName, out var table))
                _tables[meta.FullName] = table = new Table { Name = meta.FullName, Meta = meta };
            table.Meta ??= meta;
            return table;
        }

        public void Add(Realm realm, RealmObjectBase obj, bool update)
        {
            lock (Sync)
            {
                EnsureWriting();
                AddCore(realm, obj, update);
            }
        }

        private void AddCore(Realm realm, RealmObjectBase obj, bool update)
        {
            if (obj.IsManaged)
            {
                // An object managed by another file's store is refused here with a plain
                // RealmException, while Realm throws RealmObjectManagedByAnotherRealmException for
                // this case.
                if (obj.Store != this)
                    throw new RealmException("The object is already managed by another Realm: " + obj.Store._path);
                if (obj.Removed)
                    throw new RealmException("The object was removed from the Realm.");
                TableOf(TypeMeta.Of(obj.GetType())).RowBytes.Remove(obj);
                return;
            }
            var meta = TypeMeta.Of(obj.GetType());
            if (meta.IsEmbedded)
                throw new RealmException("An embedded object can only be added as part of its parent.");
            var table = TableOf(meta);
            RealmObjectBase existing = null;
            var hasKey = meta.TryGetKey(obj, out var key);
            if (hasKey && table.ByKey.TryGetValue(key, out existing) && !update)
                throw new RealmDuplicatePrimaryKeyValueException($"Attempting to create an object of type '{meta.Type.Name}' with an existing primary key value '{key}'.");

            // The values as the unmanaged object holds them, taken before it becomes managed.
            var values = meta.Props.Select(p => p.Info.GetValue(obj)).ToList();
            obj.Store = this;
            obj.BoundRealm = realm;
            obj.ManagedValues = meta.UsesManagedValues ? new Dictionary<string, object>(StringComparer.Ordinal) : null;
            for (var i = 0; i < meta.Props.Count; i++)
            {
                var p = meta.Props[i];
                if (obj.ManagedValues != null)
                    obj.ManagedValues[p.Name] = values[i];
                if (values[i] is RealmObjectBase child && p.Kind == PropKind.Object && !child.IsManaged)
                    AddCore(realm, child, update);
                if (values[i] is System.Collections.IEnumerable items && p.Kind == PropKind.List && p.ElementKind == PropKind.Object)
                    foreach (var item in items.Cast<RealmObjectBase>().Where(c => c != null && !c.IsManaged).ToList())
                        AddCore(realm, item, update);
            }
            meta.Helper?.CopyToRealm(obj, update, false);

            if (existing != null)
            {
                var index = table.Rows.IndexOf(existing);
                obj.RowId = existing.RowId;
                existing.Removed = true;
                table.Rows[index] = obj;
            }
            else
            {
                obj.RowId = _nextRowId++;
                table.Rows.Add(obj);
            }
            if (hasKey)
                table.ByKey[key] = obj;
        }

        public void SetValue(RealmObjectBase obj, string name, RealmValue value, bool unique)
        {
            lock (Sync)
            {
                EnsureWriting();
                if (obj.Removed)
                    throw new RealmException("The object was removed from the Realm.");
                var meta = TypeMeta.Of(obj.GetType());
                var type = meta.ByName.TryGetValue(name, out var p) ? p.Info.PropertyType : typeof(object);
                var newValue = type == typeof(object) ? value.Value : value.ToType(type);
                if (unique && !_loading && !meta.IsEmbedded)
                {
                    object old = null;
                    obj.ManagedValues?.TryGetValue(name, out old);
                    var oldKey = TypeMeta.NormalizeKey(old);
                    var newKey = TypeMeta.NormalizeKey(newValue);
                    if (!Equals(oldKey, newKey))
                    {
                        var table = TableOf(meta);
                        if (table.ByKey.TryGetValue(newKey, out var other) && other != obj)
                            throw new RealmDuplicatePrimaryKeyValueException($"Attempting to set '{name}' of '{meta.Type.Name}' to an existing primary key value '{newValue}'.");
                        if (table.ByKey.TryGetValue(oldKey, out var self) && self == obj)
                            table.ByKey.Remove(oldKey);
                        table.ByKey[newKey] = obj;
                    }
                }
                (obj.ManagedValues ??= new Dictionary<string, object>(StringComparer.Ordinal))[name] = newValue;
                if (!meta.IsEmbedded)
                    TableOf(meta).RowBytes.Remove(obj);
            }
        }

        /// <summary>The stored objects of a type (and of its subclasses), as they are now.</summary>
        public List<RealmObjectBase> Snapshot(Realm realm, Type type)
        {
            lock (Sync)
            {
                var rows = new List<RealmObjectBase>();
                foreach (var table in _tables.Values)
                    if (table.Meta != null && type.IsAssignableFrom(table.Meta.Type))
                    {
                        // Objects handed out may be changed in place (plain models), so the table
                        // is written again at the next commit.
                        table.RowBytes.Clear();
                        rows.AddRange(table.Rows);
                    }
                foreach (var row in rows)
                    row.BoundRealm = realm;
                return rows;
            }
        }

        public RealmObjectBase Find(Realm realm, Type type, object key)
        {
            lock (Sync)
            {
                if (!_tables.TryGetValue(type.FullName, out var table) || table.Meta == null)
                    return null;
                if (!table.ByKey.TryGetValue(TypeMeta.NormalizeKey(key), out var obj))
                    return null;
                table.RowBytes.Remove(obj);
                obj.BoundRealm = realm;
                return obj;
            }
        }

        // ---- file ------------------------------------------------------------------------------

        private static (long, DateTime)? StampOf(string path)
        {
            var fi = new FileInfo(path);
            return fi.Exists ? (fi.Length, fi.LastWriteTimeUtc) : null;
        }

        /// <summary>Reads the file again when it differs from what this store last read or wrote.</summary>
        public bool ReloadIfChanged()
        {
            lock (Sync)
            {
                var stamp = StampOf(_path);
                if (stamp != null && stamp == _fileStamp)
                    return false;
                Invalidate();
                _tables = new Dictionary<string, Table>();
                _schemaVersion = 0;
                _nextRowId = 1;
                if (stamp != null)
                    Load();
                // Set only once the file is read, so a file that fails to load fails again at the next open.
                _fileStamp = stamp;
                return true;
            }
        }

        private void Invalidate()
        {
            foreach (var table in _tables.Values)
                foreach (var row in table.Rows)
                    row.Removed = true;
        }

        private void Save()
        {
            var tmp = _path + ".tmp";
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            using (var stream = new FileStream(tmp, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                var header = new BsonDocument
                {
                    { "format", Format },
                    { "schemaVersion", (long)_schemaVersion },
                    { "nextRowId", _nextRowId },
                };
                var bytes = header.ToBson();
                stream.Write(bytes, 0, bytes.Length);
                foreach (var table in _tables.Values)
                {
                    if (table.Meta == null)
                        stream.Write(table.Saved, 0, table.Saved.Length);
                    else
                        WriteTable(stream, table);
                }
            }
            File.Move(tmp, _path, true);
            _fileStamp = StampOf(_path);
        }

        /// <summary>Writes {type, rows:[…]} as BSON, reusing the bytes of rows unchanged since the last save.</summary>
        private void WriteTable(Stream stream, Table table)
        {
            var rows = new MemoryStream();
            var cached = new Dictionary<RealmObjectBase, byte[]>(ReferenceEqualityComparer.Instance);
            for (var i = 0; i < table.Rows.Count; i++)
            {
                var row = table.Rows[i];
                if (!table.RowBytes.TryGetValue(row, out var bytes))
                    bytes = RowToBson(table.Meta, row).ToBson();
                cached[row] = bytes;
                rows.WriteByte(0x03);
                var index = System.Text.Encoding.ASCII.GetBytes(i.ToString(System.Globalization.CultureInfo.InvariantCulture));
                rows.Write(index, 0, index.Length);
                rows.WriteByte(0);
                rows.Write(bytes, 0, bytes.Length);
            }
            table.RowBytes.Clear();
            foreach (var kv in cached)
                table.RowBytes[kv.Key] = kv.Value;
            var name = System.Text.Encoding.UTF8.GetBytes(table.Name);
            var arrayLength = 4 + (int)rows.Length + 1;
            var docLength = 4 + (1 + 5 + 4 + name.Length + 1) + (1 + 5 + arrayLength) + 1;
            var w = new BinaryWriter(stream, System.Text.Encoding.UTF8, true);
            w.Write(docLength);
            w.Write((byte)0x02); w.Write("type\0".ToCharArray()); w.Write(name.Length + 1); w.Write(name); w.Write((byte)0);
            w.Write((byte)0x04); w.Write("rows\0".ToCharArray()); w.Write(arrayLength);
            rows.Position = 0;
            w.Flush();
            rows.CopyTo(stream);
            w.Write((byte)0);
            w.Write((byte)0);
            w.Flush();
        }

        private void Load()
        {
            var docs = new List<BsonDocument>();
            var raws = new List<byte[]>();
            try
            {
                using var stream = new FileStream(_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
                var lengthBytes = new byte[4];
                while (stream.Read(lengthBytes, 0, 4) == 4)
                {
                    var bytes = new byte[BitConverter.ToInt32(lengthBytes, 0)];
                    Array.Copy(lengthBytes, bytes, 4);
                    stream.ReadExactly(bytes, 4, bytes.Length - 4);
                    raws.Add(bytes);
                    docs.Add(BsonSerializer.Deserialize<BsonDocument>(bytes));
                }
            }
            catch (Exception e) when (e is IOException or FormatException or EndOfStreamException)
            {
                throw new RealmException("The Realm file can't be read: " + _path, e);
            }
            if (docs.Count == 0 || docs[0].GetValue("format", "").AsString != Format)
                throw new RealmException("Not a Realm file of this format: " + _path);
            _schemaVersion = (ulong)docs[0]["schemaVersion"].ToInt64();
            _nextRowId = docs[0]["nextRowId"].ToInt64();

            // First every object, then its values, so references between objects resolve.
            var byId = new Dictionary<(string, long), RealmObjectBase>();
            var pending = new List<(TypeMeta, RealmObjectBase, BsonDocument)>();
            for (var i = 1; i < docs.Count; i++)
            {
                var name = docs[i]["type"].AsString;
                var type = TypeMeta.Resolve(name);
                var table = new Table { Name = name, Meta = type == null ? null : TypeMeta.Of(type), Saved = raws[i] };
                _tables[name] = table;
                if (table.Meta == null)
                    continue;
                foreach (BsonDocument row in docs[i]["rows"].AsBsonArray)
                {
                    var obj = table.Meta.CreateInstance();
                    obj.Store = this;
                    obj.RowId = row["_id"].ToInt64();
                    obj.ManagedValues = table.Meta.UsesManagedValues ? new Dictionary<string, object>(StringComparer.Ordinal) : null;
                    table.Rows.Add(obj);
                    byId[(name, obj.RowId)] = obj;
                    pending.Add((table.Meta, obj, row));
                }
            }
            _loading = true;
            try
            {
                foreach (var (meta, obj, row) in pending)
                {
                    FillFromBson(meta, obj, row, byId);
                    if (meta.TryGetKey(obj, out var key))
                        _tables[meta.FullName].ByKey[key] = obj;
                }
            }
            finally
            {
                _loading = false;
            }
        }

        private BsonDocument RowToBson(TypeMeta meta, RealmObjectBase obj)
        {
            var doc = new BsonDocument();
            if (obj.IsManaged)
                doc["_id"] = obj.RowId;
            foreach (var p in meta.Props)
            {
                var value = p.Info.GetValue(obj);
                doc[p.Name] = p.Kind == PropKind.List
                    ? value is System.Collections.IEnumerable items
                        ? new BsonArray(items.Cast<object>().Select(item => ToBson(p.ElementKind, item)))
                        : BsonNull.Value
                    : ToBson(p.Kind, value);
            }
            return doc;
        }

        private BsonValue ToBson(PropKind kind, object value)
        {
            switch (value)
            {
                case null:
                    return BsonNull.Value;
                case RealmObjectBase o when kind == PropKind.Embedded:
                    return RowToBson(TypeMeta.Of(o.GetType()), o);
                case RealmObjectBase o:
                    return o.Store == this && !o.Removed
                        ? new BsonDocument { { "$t", o.GetType().FullName }, { "$id", o.RowId } }
                        : BsonNull.Value;
                case DateTimeOffset d:
                    // Stored as ticks plus the offset in minutes, so the offset survives a save
                    // and load here; Realm stores a DateTimeOffset as a UTC instant and reads it
                    // back with offset zero.
                    return new BsonArray { d.Ticks, (int)d.Offset.TotalMinutes };
                case Guid g:
                    return new BsonBinaryData(g, GuidRepresentation.Standard);
                case byte[] data:
                    return new BsonBinaryData(data);
                case ulong u:
                    return unchecked((long)u);
                case float f:
                    return (double)f;
                case char c:
                    return (int)c;
                case decimal m:
                    return new BsonDecimal128(m);
                default:
                    return BsonValue.Create(value);
            }
        }

        private void FillFromBson(TypeMeta meta, RealmObjectBase obj, BsonDocument row, Dictionary<(string, long), RealmObjectBase> byId)
        {
            foreach (var p in meta.Props)
            {
                if (!row.TryGetValue(p.Name, out var bson))
                    continue;
                if (p.Kind == PropKind.List)
                {
                    if (p.Info.GetValue(obj) is not System.Collections.IList list)
                    {
                        if (p.Info.SetMethod == null || bson.IsBsonNull)
                            continue;
                        list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(p.ElementType));
                        p.Info.SetValue(obj, list);
                    }
                    list.Clear();
                    if (bson is BsonArray array)
                        foreach (var item in array)
                            list.Add(FromBson(p.ElementKind, p.ElementType, item, byId));
                    if (obj.ManagedValues != null)
                        obj.ManagedValues[p.Name] = list;
                    continue;
                }
                var value = FromBson(p.Kind, p.Info.PropertyType, bson, byId);
                if (obj.ManagedValues != null)
                    obj.ManagedValues[p.Name] = value;
                p.Info.SetValue(obj, value);
            }
        }

        private object FromBson(PropKind kind, Type type, BsonValue bson, Dictionary<(string, long), RealmObjectBase> byId)
        {
            var core = Nullable.GetUnderlyingType(type) ?? type;
            if (bson.IsBsonNull)
                return type.IsValueType && core == type ? Activator.CreateInstance(type) : null;
            switch (kind)
            {
                case PropKind.Embedded:
                    var embeddedMeta = TypeMeta.Of(core);
                    var embedded = embeddedMeta.CreateInstance();
                    embedded.Store = this;
                    embedded.ManagedValues = embeddedMeta.UsesManagedValues ? new Dictionary<string, object>(StringComparer.Ordinal) : null;
                    FillFromBson(embeddedMeta, embedded, bson.AsBsonDocument, byId);
                    return embedded;
                case PropKind.Object:
                    var reference = bson.AsBsonDocument;
                    return byId.TryGetValue((reference["$t"].AsString, reference["$id"].ToInt64()), out var target) ? target : null;
            }
            if (core == typeof(DateTimeOffset))
                return new DateTimeOffset(bson[0].ToInt64(), TimeSpan.FromMinutes(bson[1].ToInt32()));
            if (core == typeof(Guid))
                return bson.AsBsonBinaryData.ToGuid(GuidRepresentation.Standard);
            if (core == typeof(byte[]))
                return bson.AsBsonBinaryData.Bytes;
            if (core == typeof(ObjectId))
                return bson.AsObjectId;
            if (core == typeof(decimal))
                return bson.AsDecimal;
            if (core == typeof(ulong))
                return unchecked((ulong)bson.ToInt64());
            if (core == typeof(char))
                return (char)bson.ToInt32();
            return RealmValue.FromObject(BsonTypeMapper.MapToDotNetValue(bson)).ToType(type);
        }
    }
}
