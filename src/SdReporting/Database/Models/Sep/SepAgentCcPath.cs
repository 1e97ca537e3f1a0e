/*
 * Stores one node of a path hierarchy as a Realm object: its own Id, its parent's Id, an integer
 * position, a path and a name. Every property reads and writes a private field while the object is
 * unmanaged, and reads and writes the realm once IsManaged is true. Create turns an encrypted
 * record into a plaintext copy, and Clone makes a detached copy. The nested helper lets the Realm
 * runtime make blank instances, copy field values in, and read the Id as the key.
 */
using Diag.Lib;
using Realms;
using Realms.Weaving;

namespace Diag.Database.Models.Sep
{
        [Preserve(AllMembers = true)]
        [Woven(typeof(RealmHelper))]
        public sealed class SepAgentCcPath : RealmObject
        {
                /// <summary>
                /// These backing fields hold values only while the object is unmanaged. Once
                /// IsManaged is true the properties ignore them and use the realm's stored values.
                /// </summary>
                private string? id;
                private string? parentId;
                private int orderedIndex;
                private string? path;
                private string? name;

                [Preserve]
                public SepAgentCcPath() { /*Nop*/ }

		[PrimaryKey]
		[PropertyChanged.DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string? Id
                {
                        get => IsManaged ? (string?)GetValue(nameof(Id)) : id;
                        set
                        {
                                // Id is the primary key, so a managed write goes through
                                // SetValueUnique instead of SetValue. RaisePropertyChanged is
                                // raised only on the unmanaged path.
                                if (!IsManaged) { id = value; RaisePropertyChanged(nameof(Id)); }
                                else SetValueUnique(nameof(Id), value);
                        }
                }

		[Indexed]
		[PropertyChanged.DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string? ParentId
                {
                        // ParentId is marked Indexed, so realm queries that filter on it can use
                        // the index. Records are linked by the parent's Id string, not by an
                        // object reference.
                        get => IsManaged ? (string?)GetValue(nameof(ParentId)) : parentId;
                        set
                        {
                                if (!IsManaged) { parentId = value; RaisePropertyChanged(nameof(ParentId)); }
                                else SetValue(nameof(ParentId), value);
                        }
                }

		[PropertyChanged.DoNotNotify]
		[Preserve]
		[WovenProperty]
		public int OrderedIndex
                {
                        get => IsManaged ? (int)GetValue(nameof(OrderedIndex)) : orderedIndex;
                        set
                        {
                                // An unmanaged instance reads 0 here until it is set. CopyToRealm
                                // with skipDefaults leaves that 0 unwritten.
                                if (!IsManaged) { orderedIndex = value; RaisePropertyChanged(nameof(OrderedIndex)); }
                                else SetValue(nameof(OrderedIndex), value);
                        }
                }

		[PropertyChanged.DoNotNotify]
		[Preserve]
		[WovenProperty]
                public string? Path
                {
                        get => IsManaged ? (string?)GetValue(nameof(Path)) : path;
                        set
                        {
                                if (!IsManaged) { path = value; RaisePropertyChanged(nameof(Path)); }
                                else SetValue(nameof(Path), value);
                        }
                }

		[PropertyChanged.DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string? Name
                {
                        // this cannot be a primary key because it's used in the parent collection so we can't have a child and parent
                        // with the same name
                        get => IsManaged ? (string?)GetValue(nameof(Name)) : name;
                        set
                        {
                                if (!IsManaged) { name = value; RaisePropertyChanged(nameof(Name)); }
                                else SetValue(nameof(Name), value);
                        }
                }

                /// <summary>
                /// Builds a new unmanaged record from an encrypted one. Id, ParentId and
                /// OrderedIndex are copied unchanged, and only Path and Name pass through
                /// decryptionKey.Decrypt. The source object is only read.
                /// </summary>
                public static SepAgentCcPath Create(SepAgentCcPath epAgentCcPath, DecryptionKey decryptionKey) => new SepAgentCcPath
                {
                        Id = epAgentCcPath.Id,
                        ParentId = epAgentCcPath.ParentId,
                        OrderedIndex = epAgentCcPath.OrderedIndex,
                        Path = decryptionKey.Decrypt(epAgentCcPath.Path),
                        Name = decryptionKey.Decrypt(epAgentCcPath.Name),
                };

                /// <summary>
                /// Copies the five stored values into a fresh unmanaged instance, so the copy can
                /// be changed or added to a realm without touching this object, even when this one
                /// is managed.
                /// </summary>
                public SepAgentCcPath Clone() => new SepAgentCcPath
                {
                        Id = Id,
                        ParentId = ParentId,
                        OrderedIndex = OrderedIndex,
                        Path = Path,
                        Name = Name,
                };

                private class RealmHelper : IRealmObjectHelper
                {
                        [Preserve]
                        public RealmHelper() { /*Nop*/ }

                        public IRealmObjectBase CreateInstance() => new SepAgentCcPath();

                        public ManagedAccessor CreateAccessor() => null!;

                        [Preserve]
                        public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
                        {
                                // Id is not written here; the runtime gets the key from
                                // TryGetPrimaryKeyValue. When skipDefaults is set, fields still at
                                // null or 0 are skipped, so orderedIndex 0 leaves OrderedIndex
                                // unwritten. When it is not set, all four fields are written.
                                var ccPath = (SepAgentCcPath)instance;
                                if (!skipDefaults || ccPath.parentId != null) ccPath.ParentId = ccPath.parentId;
                                if (!skipDefaults || ccPath.orderedIndex != 0) ccPath.OrderedIndex = ccPath.orderedIndex;
                                if (!skipDefaults || ccPath.path != null) ccPath.Path = ccPath.path;
                                if (!skipDefaults || ccPath.name != null) ccPath.Name = ccPath.name;
                        }

                        [Preserve]
                        public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value)
                        {
                                // Always reports Id as the key and returns true, even when Id is
                                // null.
                                value = ((SepAgentCcPath)instance).Id;
                                return true;
                        }
                }
        }
}
