// Stand-in for the Realm package: what the store knows about a model type, read by reflection
// (the real package learns it from its weaver).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MongoDB.Bson;
using Realms.Weaving;

namespace Realms
{
    internal enum PropKind { Value, Object, Embedded, List }

    internal sealed class PropMeta
    {
        public string Name;
        public PropertyInfo Info;
        public PropKind Kind;
        public Type ElementType;      // for lists
        public PropKind ElementKind;  // for lists
        public bool IsPrimaryKey;
        public object Default;
    }

    /// <summary>
    /// The stored properties of a model: public properties with a setter whose type the store can
    /// hold (or get-only IList&lt;T&gt;), not [Ignored]. A type named by [Woven] also has its helper.
    /// </summary>
    internal sealed class TypeMeta
    {
        private static readonly ConcurrentDictionary<Type, TypeMeta> _metas = new ConcurrentDictionary<Type, TypeMeta>();
        private static readonly ConcurrentDictionary<string, Type> _byName = new ConcurrentDictionary<string, Type>();

        public Type Type { get; }
        public bool IsEmbedded { get; }
        public IRealmObjectHelper Helper { get; }
        public List<PropMeta> Props { get; } = new List<PropMeta>();
        public Dictionary<string, PropMeta> ByName { get; } = new Dictionary<string, PropMeta>(StringComparer.Ordinal);
        public PropMeta PrimaryKey { get; }
        /// <summary>Woven, or with a stored property that is not an auto-property: reads through GetValue once managed.</summary>
        public bool UsesManagedValues { get; }
        private readonly List<FieldInfo> _listFields = new List<FieldInfo>();

        private TypeMeta(Type type)
        {
            Type = type;
            IsEmbedded = typeof(EmbeddedObject).IsAssignableFrom(type);
            var woven = type.GetCustomAttribute<WovenAttribute>();
            if (woven != null)
                Helper = (IRealmObjectHelper)Activator.CreateInstance(woven.HelperType, true);

            foreach (var pi in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (pi.DeclaringType == typeof(RealmObjectBase) || pi.GetIndexParameters().Length > 0 ||
                    pi.GetMethod == null || pi.IsDefined(typeof(IgnoredAttribute), true))
                    continue;
                var p = new PropMeta { Name = pi.Name, Info = pi, IsPrimaryKey = pi.IsDefined(typeof(PrimaryKeyAttribute), true) };
                // Only IList<T> counts as a collection here, and only the kinds KindOf returns are
                // stored. A property of another type, such as RealmValue, ISet<T> or
                // IDictionary<string, T>, is skipped without notice, whereas Realm stores these.
                var listElement = ListElement(pi.PropertyType);
                if (listElement != null && KindOf(listElement) is PropKind ek)
                {
                    p.Kind = PropKind.List;
                    p.ElementType = listElement;
                    p.ElementKind = ek;
                    var field = BackingField(type, pi.Name);
                    if (field != null && field.FieldType.IsAssignableFrom(typeof(List<>).MakeGenericType(listElement)))
                        _listFields.Add(field);
                    else if (pi.SetMethod == null)
                        continue;
                }
                else if (pi.SetMethod != null && KindOf(pi.PropertyType) is PropKind k)
                    p.Kind = k;
                else
                    continue;
                p.Default = pi.PropertyType.IsValueType ? Activator.CreateInstance(pi.PropertyType) : null;
                Props.Add(p);
                ByName[p.Name] = p;
                if (p.IsPrimaryKey)
                    PrimaryKey = p;
                UsesManagedValues |= BackingField(type, pi.Name) == null;
            }
            UsesManagedValues |= Helper != null;
        }

        public static TypeMeta Of(Type type) => _metas.GetOrAdd(type, t => new TypeMeta(t));

        public string FullName => Type.FullName;

        public object DefaultOf(string propertyName) => ByName.TryGetValue(propertyName, out var p) ? p.Default : null;

        public void InitLists(object obj)
        {
            foreach (var f in _listFields)
                if (f.GetValue(obj) == null)
                    f.SetValue(obj, Activator.CreateInstance(typeof(List<>).MakeGenericType(f.FieldType.GetGenericArguments()[0])));
        }

        public RealmObjectBase CreateInstance() =>
            (RealmObjectBase)(Helper?.CreateInstance() ?? Activator.CreateInstance(Type, true));

        /// <summary>The primary key of an object: from its helper if woven, else from its [PrimaryKey] property.</summary>
        public bool TryGetKey(RealmObjectBase obj, out object key)
        {
            key = null;
            if (Helper != null)
            {
                if (!Helper.TryGetPrimaryKeyValue(obj, out var rv))
                    return false;
                key = NormalizeKey(rv.Value);
                return true;
            }
            if (PrimaryKey == null)
                return false;
            key = NormalizeKey(PrimaryKey.Info.GetValue(obj));
            return true;
        }

        /// <summary>Keys compare by value: integers as long, everything else as itself.</summary>
        public static object NormalizeKey(object key) => key switch
        {
            null => DBNull.Value,
            RealmValue rv => NormalizeKey(rv.Value),
            byte or short or int or long or uint or char => Convert.ToInt64(key),
            ulong u => unchecked((long)u),
            _ => key,
        };

        /// <summary>Registers types so their stored tables can be found by name when a file is read.</summary>
        public static void Register(IEnumerable<Type> types)
        {
            foreach (var t in types)
                _byName[t.FullName] = t;
        }

        public static IEnumerable<Type> Registered => _byName.Values;

        public static Type Resolve(string fullName)
        {
            if (_byName.TryGetValue(fullName, out var type))
                return type;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = asm.GetType(fullName, false);
                if (type != null && typeof(RealmObjectBase).IsAssignableFrom(type))
                    return _byName[fullName] = type;
            }
            return null;
        }

        private static PropKind? KindOf(Type t)
        {
            var core = Nullable.GetUnderlyingType(t) ?? t;
            if ((core.IsPrimitive && core != typeof(IntPtr) && core != typeof(UIntPtr)) || core == typeof(string) ||
                core == typeof(decimal) || core == typeof(DateTimeOffset) || core == typeof(Guid) ||
                core == typeof(ObjectId) || core == typeof(byte[]))
                return PropKind.Value;
            if (typeof(EmbeddedObject).IsAssignableFrom(core))
                return PropKind.Embedded;
            if (typeof(RealmObjectBase).IsAssignableFrom(core))
                return PropKind.Object;
            return null;
        }

        private static Type ListElement(Type t) =>
            t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IList<>) ? t.GetGenericArguments()[0] : null;

        private static FieldInfo BackingField(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(RealmObjectBase); t = t.BaseType)
            {
                var f = t.GetField("<" + name + ">k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic);
                if (f != null)
                    return f;
            }
            return null;
        }
    }
}
