/*
 * Represents one Realm schema table for the database page: its name, properties, CLR type and row
 * count. The type is found by table name in a static map shared by all instances. On the first
 * miss, that map is filled by scanning the SdReporting assembly for RealmObject and EmbeddedObject
 * subclasses. Row counts call a generic counting method through reflection, since the type is only
 * known at run time. The lookup of that method is cached once, under a lock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Realms;
using Realms.Schema;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.Pages
{
    /// <summary>Collection schema.</summary>
    public class ObjectSchemaItem : ReactiveObject
    {
        #region Fields

        private static readonly object _lock = new object();
        /// <summary>
        /// Keyed by the simple class name; when two classes share a name, TryAdd keeps the first
        /// one found.
        /// </summary>
        private static ConcurrentDictionary<string, Type> _nameMap = new ConcurrentDictionary<string, Type>();
        /// <summary>
        /// Reflected handle for CountFromDb, looked up once and then shared by every instance and
        /// thread.
        /// </summary>
        private static MethodInfo _countFromDb;
        private ObjectSchema _objectSchema;

        #endregion

        #region Properties

        /// <summary>The table name.</summary>
        [Reactive] public string Name { get; set; }
        /// <summary>The number of rows in the table.</summary>
        [Reactive] public int Count { get; set; }
        /// <summary>Whether to display the count in bold.</summary>
        [Reactive] public bool IsCountBold { get; set; }
        /// <summary>True if this is an embedded object.</summary>
        public bool IsEmbeddedObject { get; private set; }
        /// <summary>The collections properties.</summary>
        public List<Property> Properties => _objectSchema.ToList();

        /// <summary>The type of the collection.</summary>
        public Type Type => GetByName();

        #endregion

        #region Constructors

        /// <summary>Constructor.</summary>
        public ObjectSchemaItem(ObjectSchema objectSchema, Realm realm, Type typeOfEmbeddedObject)
        {
            _objectSchema = objectSchema;
            Name = _objectSchema.Name;
            var type = GetByName();
            // Embedded types are flagged and never counted. CountFromDb accepts only RealmObject
            // types, so making the generic method for an embedded type would throw.
            if (type.IsSubclassOf(typeOfEmbeddedObject))
            {
                IsEmbeddedObject = true;
                return;
            }
            UpdateCount(realm);
        }

        #endregion

        #region Functions

        /// <summary>Get the Type by the Collection name.</summary>
        private Type GetByName()
        {
            // A name seen before resolves without touching the assembly.
            if (_nameMap.TryGetValue(Name, out var type))
            {
                return type;
            }
            // On a miss, the whole assembly is scanned again; adding names that already exist does
            // nothing because TryAdd skips them.
            var assembly = Assembly.Load("SdReporting");
            AddByName(assembly, typeof(RealmObject));
            AddByName(assembly, typeof(EmbeddedObject));
            if (_nameMap.TryGetValue(Name, out var type2))
            {
                return type2;
            }
            // A table with no matching class throws here, which also makes construction of the
            // item fail.
            throw new ArgumentException("Unable to find the type for " + Name);
        }
        /// <summary>Add to name to type mapping</summary>
        private void AddByName(Assembly assembly, Type type)
        {
            var types = assembly.GetTypes().Where(p => p.IsSubclassOf(type));
            foreach (var item in types)
            {
                _nameMap.TryAdd(item.Name, item);
            }
        }
        /// <summary>Update the row count.</summary>
        public void UpdateCount(Realm realm)
        {
            // https://stackoverflow.com/questions/232535/how-do-i-use-reflection-to-invoke-a-generic-method
            if (_countFromDb == null)
            {
                lock (_lock)
                {
                    // Checked again inside the lock, so two threads arriving together look the
                    // method up only once.
                    if (_countFromDb == null)
                    {
                        _countFromDb = typeof(ObjectSchemaItem).GetMethod(nameof(CountFromDb), BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod);
                    }
                }
            }
            // Binds CountFromDb to this table's type; for example, a table named Foo gives
            // CountFromDb<Foo>.
            var method = _countFromDb?.MakeGenericMethod(Type);
            if (method == null)
            {
                return;
            }
            // Invoked as a static method, so the target is null and the realm is the only
            // argument.
            Count = (int) method.Invoke(null, new object[]
            {
                realm
            });
            // Tables with at least one row are shown in bold.
            IsCountBold = Count > 0;
        }
        /// <summary>Get count for a type. Is static so it can be generic typed.</summary>
        private static int CountFromDb<T>(Realm realm) where T : RealmObject
        {
            return realm.All<T>().Count();
        }

        #endregion
    }
}
