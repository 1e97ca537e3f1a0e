/*
 * Looks up XML-mapped configuration values by walking a backslash-separated path of property names
 * through a TopLevelObject with reflection. Resolved objects and PropertyInfo results are cached
 * per path, so repeated lookups skip reflection. When a segment or property cannot be resolved,
 * the lookup falls back to a second instance built by the parameterless constructor, whose object
 * graph has its class-typed properties pre-created. Find(XmlDataColumn) turns the result into
 * text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    public class TopLevelObjectQueries<T> : ITopLevelObjectQueries where T : TopLevelObject, new() {
        /// <summary>
        /// Optional fallback. It is null in an instance built by the parameterless constructor, so
        /// misses there return null.
        /// </summary>
        private readonly TopLevelObjectQueries<T> _DefaulTopLevelObjectQueries;
        private readonly string _Name;
        /// <summary>
        /// Maps a full path to its resolved object and is seeded with the root under the type name,
        /// e.g. "MemPolicy". Null results are stored too.
        /// </summary>
        private readonly Dictionary<string, object> _Object = new Dictionary<string, object>();
        /// <summary>
        /// Keyed by path rather than by type. A property that is not found is stored as null, so it
        /// is not looked up again.
        /// </summary>
        private readonly Dictionary<string, PropertyInfo> _ObjectPropertyInfos = new Dictionary<string, PropertyInfo>();

        public TopLevelObjectQueries() {
            _Name = typeof(T).Name;
            var topLevelObject = new T();
            // Fills the graph so that paths through class-typed properties resolve to default
            // objects rather than null.
            CreateDefaultClasses(topLevelObject, null);
            _Object[_Name] = topLevelObject;
        }

        public TopLevelObjectQueries(T topLevelObject, TopLevelObjectQueries<T> defaulTopLevelObjectQueries) {
            _Name = typeof(T).Name;
            _Object[_Name] = topLevelObject;
            _DefaulTopLevelObjectQueries = defaulTopLevelObjectQueries;
        }

        public T TopLevelObject {
            get {
                return (T)FindFromPath(_Name);
            }
        }

        public string Find(XmlDataColumn column) {
            try {
                var value = Find(new PasField(column));
                if (value == null) { return column.Default; }

                // Booleans become "1" or "0", so true gives "1". Other values use ToString.
                return (value is bool) ? ((bool)value ? "1" : "0") : value.ToString();
            } catch (Exception exception) {
                LogFile.Current.Write(exception);
                return column.Default;
            }
        }

        public object Find(PasField pasField) {
            var co = FindFromPath(pasField.XmlPath);
            if (co == null) {
                return null;
            }

            // Property lookups are cached under "XmlPath\Attribute", apart from the object paths.
            var path = string.Format("{0}\\{1}", pasField.XmlPath, pasField.Attribute);
            var pi = GetPi(co, pasField.Attribute, path);
            if (pi == null) {
                // With no such property the fallback looks the field up in the defaults.
                return _DefaulTopLevelObjectQueries == null ? null : _DefaulTopLevelObjectQueries.Find(pasField);
            }

            return pi.GetValue(co, null);
        }

        private object FindFromPath(string xmlPath) {
            if (string.IsNullOrEmpty(xmlPath)) { throw new ArgumentException("Null XmlPath"); }

            object o;
            if (_Object.TryGetValue(xmlPath, out o)) {
                return o;
            }

            // Splits "MemPolicy\PEPThreatRuleList" into the parent "MemPolicy", which is resolved
            // recursively, and the name "PEPThreatRuleList".
            var indexOfLast = xmlPath.LastIndexOf("\\", StringComparison.InvariantCulture);
            var obj = FindFromPath(xmlPath.Substring(0, indexOfLast));
            // A missing parent means the object at this path is taken from the defaults, and that
            // result is cached.
            if (obj == null) {
                var defObj = (_DefaulTopLevelObjectQueries == null) ? null : _DefaulTopLevelObjectQueries.FindFromPath(xmlPath);
                _Object[xmlPath] = defObj;
                return defObj;
            }

            var name = xmlPath.Substring(indexOfLast + 1);
            // When the parent's ToString text equals the last segment, the parent itself is the
            // result.
            if (obj.ToString() == name) {
                return obj;
            }

            var pi = GetPi(obj, name, xmlPath);
            if (pi == null) {
                // This result is not cached, so each call repeats the lookup in the defaults.
                return _DefaulTopLevelObjectQueries == null ? null : _DefaulTopLevelObjectQueries.FindFromPath(xmlPath);
            }

            o = pi.GetValue(obj, null);
            // A null property value is replaced by the default object at the same path before it
            // is cached.
            if (o == null) {
                o = _DefaulTopLevelObjectQueries == null ? null : _DefaulTopLevelObjectQueries.FindFromPath(xmlPath);
            }

            _Object[xmlPath] = o;
            return o;
        }

        private PropertyInfo GetPi(object obj, string propertyName, string path) {
            PropertyInfo pi;
            if (_ObjectPropertyInfos.TryGetValue(path, out pi)) {
                return pi;
            }

            pi = obj.GetType().GetProperty(propertyName);
            _ObjectPropertyInfos[path] = pi;
            return pi;
        }

        private void CreateDefaultClasses(object update, string fromObjectName) {
            // Recursion stops at this property name, so its contents are not pre-created.
            if (fromObjectName == "ReplicationDirectoryServer") {
                return;
            }

            foreach (var pi in update.GetType().GetProperties().Where(p => p.PropertyType.IsClass && p.PropertyType.FullName != "System.String")) {
                // Skips a property whose name matches the property being filled. This stops a type
                // from recursing into a property of its own name.
                if (pi.Name == fromObjectName) {
                    continue; // recursive
                }

                if (pi.PropertyType.IsArray) {
                    var elementType = pi.PropertyType.GetElementType();
                    if (elementType == null) { throw new ArgumentNullException(pi.PropertyType.ToString()); }

                    // Arrays get a single default element, and that element is filled recursively.
                    var array = Array.CreateInstance(elementType, 1);
                    var obj = Activator.CreateInstance(elementType);
                    array.SetValue(obj, 0);
                    CreateDefaultClasses(obj, pi.Name);
                    pi.SetValue(update, array, null);
                } else {
                    var v = Activator.CreateInstance(pi.PropertyType);
                    pi.SetValue(update, v, null);
                    CreateDefaultClasses(v, pi.Name);
                }
            }
        }
    }
}
