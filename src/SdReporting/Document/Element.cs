/*
 * Document elements form a tree that is serialized to JSON with a type discriminator and searched
 * by type through Find and FindTop, which descend via GetChildren; Collection<T> overrides
 * GetChildren to expose its Items. SetStyle merges the element's own Style with a stack of
 * enclosing styles and writes each setter into the public property of the same name, converting
 * the value through the property type's converter. The property cache and the variable dictionary
 * are static, so every element in the process shares them, and a variable set by one element can
 * be read by any other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.Json.Serialization;

namespace Diag.Document
{
    /*
    * Elements in this file define a mapping from .Net object to a Word document object
    **/

    [JsonDerivedType(typeof(Anchor), typeDiscriminator: $"{nameof(Diag)}.{nameof(Document)}.{nameof(Anchor)}")]
    [JsonDerivedType(typeof(Block), typeDiscriminator: $"{nameof(Diag)}.{nameof(Document)}.{nameof(Block)}")]
    [JsonDerivedType(typeof(Chart), typeDiscriminator: $"{nameof(Diag)}.{nameof(Document)}.{nameof(Chart)}")]
    [JsonDerivedType(typeof(DocStatus), typeDiscriminator: $"{nameof(Diag)}.{nameof(Document)}.{nameof(DocStatus)}")]
    [JsonDerivedType(typeof(Element), typeDiscriminator: $"{nameof(Diag)}.{nameof(Document)}.{nameof(Element)}")]
    [JsonDerivedType(typeof(Finding), typeDiscriminator: $"{nameof(Diag)}.{nameof(Document)}.{nameof(Finding)}")]
    [JsonDerivedType(typeof(Paragraph), typeDiscriminator: $"{nameof(Diag)}.{nameof(Document)}.{nameof(Paragraph)}")]
    [JsonDerivedType(typeof(SdDoc), typeDiscriminator: $"{nameof(Diag)}.{nameof(Document)}.{nameof(SdDoc)}")]
    [JsonDerivedType(typeof(SectionTitle), typeDiscriminator: $"{nameof(Diag)}.{nameof(Document)}.{nameof(SectionTitle)}")]
    [JsonDerivedType(typeof(SetVarFromFirst), typeDiscriminator: $"{nameof(Diag)}.{nameof(Document)}.{nameof(SetVarFromFirst)}")]
    [JsonDerivedType(typeof(Table), typeDiscriminator: $"{nameof(Diag)}.{nameof(Document)}.{nameof(Table)}")]
    [JsonDerivedType(typeof(Text), typeDiscriminator: $"{nameof(Diag)}.{nameof(Document)}.{nameof(Text)}")]
    [JsonDerivedType(typeof(TextStyle), typeDiscriminator: $"{nameof(Diag)}.{nameof(Document)}.{nameof(TextStyle)}")]
    [JsonDerivedType(typeof(Url), typeDiscriminator: $"{nameof(Diag)}.{nameof(Document)}.{nameof(Url)}")]
    [JsonPolymorphic(UnknownDerivedTypeHandling = JsonUnknownDerivedTypeHandling.FallBackToNearestAncestor)]
    public class Element
    {
        public string Id { get; set; }
        public Bookmark Bookmark { get; set; }
        public Style Style { get; set; }
        public string DerivedType => GetType().FullName;

        // Walks the tree depth-first and yields this element before its descendants, skipping null
        // children. The test is a bitwise overlap, so any shared Display bit lets an element
        // through; with no shared bit the whole subtree is pruned. Children are fetched only after
        // this element is yielded, so Collection items that a caller adds while handling it are
        // walked too.
        public IEnumerable<T> Find<T>(Display display) where T : class
        {
            if ((Display & display) == 0) yield break;

            if (this is T t) yield return t;

            foreach (var e in GetChildren())
                if (e != null)
                    foreach (var r in e.Find<T>(display))
                        yield return r;
        }

        // Unlike Find, every requested Display bit must be set here, and each branch stops at its
        // first T, so matches nested inside another match are not returned.
        public IEnumerable<T> FindTop<T>(Display display) where T : class
        {
            if (!Display.HasFlag(display)) yield break;

            if (this is T t)
                yield return t;
            else
                foreach (var e in GetChildren())
                    if (e != null)
                        foreach (var r in e.FindTop<T>(display))
                            yield return r;
        }

        public bool IsDisplayed(Settings settings) =>
            Display.HasFlag(settings.Display) && Output.HasFlag(settings.Output);


        protected virtual IEnumerable<Element> GetChildren() => Array.Empty<Element>();

        // Keyed by the type's full name plus the property name. A failed lookup is cached as null,
        // so a setter naming a missing property is skipped without repeating the reflection.
        [NonSerialized]
        static readonly Dictionary<string, PropertyInfo> _Pis = new();

        // Static, so names are shared across all elements. SetVariable overwrites an existing
        // name, and GetVariable returns null for an unknown one.
        [NonSerialized] static readonly Dictionary<string, object> _variables = new();

        protected void SetVariable(string name, object obj)
        {
            if (_variables.ContainsKey(name))
                _variables[name] = obj;
            else
                _variables.Add(name, obj);
        }

        protected object GetVariable(string name) => !_variables.TryGetValue(name, out var value) ? null : value;

        // Returns at once when there is neither an own Style nor a stack. Setters that are null,
        // or that name no public instance property, are skipped.
        public void SetStyle(Stack<Style> styles)
        {
            if (Style == null && styles == null) return;

            var t = GetType();
            var tFullName = t.FullName;

            foreach (var s in MergeStyleSetters(styles))
            {
                if (s == null) continue;

                var key = $"{tFullName}.{s.Property}";
                if (!_Pis.TryGetValue(key, out var pi))
                {
                    pi = t.GetProperty(s.Property, BindingFlags.Instance | BindingFlags.Public);
                    _Pis[key] = pi;
                }

                if (pi == null) continue;

                SetValue(pi, s.Value);
            }
        }

        private void SetValue(PropertyInfo pi, object value)
        {
            // A non-null value already on a string or nullable property is kept, so explicit
            // settings win over styles; every other property type is overwritten.
            if (IsSet(pi)) return;

            try
            {
                var newValue = value;
                // A value of another type goes through its text form, e.g. the string "2" for an
                // int property becomes 2. A null value or a failed conversion throws, and the
                // catch leaves the property unchanged.
                if (value.GetType() != pi.PropertyType)
                    newValue = TypeDescriptor.GetConverter(pi.PropertyType).ConvertFromString(value.ToString());

                pi.SetValue(this, newValue, null);
            }
            catch
            {
                // ignored
            }
        }

        private bool IsSet(PropertyInfo pi)
        {
            var t = pi.PropertyType;
            if (t == typeof(string))
                return HasValue(pi);
            return t.IsGenericType
                   && t.GetGenericTypeDefinition() == typeof(Nullable<>)
                   && HasValue(pi);
        }

        private bool HasValue(PropertyInfo pi) => pi.GetValue(this, null) != null;


        // Without a stack, the element's own setters are used as they are. With one, the element's
        // Style is resolved against the stack and pushed on top, and setters come only from styles
        // whose Type is exactly this runtime type.
        private IEnumerable<StyleSetter> MergeStyleSetters(Stack<Style> styles)
        {
            if (styles == null)
            {
                foreach (var s in Style.Setters)
                    yield return s;
            }
            else
            {
                var type = GetType();

                var wasPushed = false;
                if (Style != null)
                {
                    var style = Style.Find(styles);
                    if (style != null)
                    {
                        styles.Push(style);
                        wasPushed = true;
                    }
                }

                var list = styles
                    .SelectMany(p => p.Styles)
                    .Where(p => p.Type == type)
                    .SelectMany(p => p.Setters)
                    .Distinct(new Equality<StyleSetter>(p => p.Property))
                    .Select(p => p);

                foreach (var style in list) yield return style;
                // The pop runs only once every setter has been consumed, which SetStyle does;
                // stopping early would leave the pushed style on the stack.
                if (wasPushed)
                    styles.Pop();
            }
        }

        public virtual Display Display { get; set; } = Display.All;
        public Output Output { get; set; } = Output.All;
    }

    /// <summary>
    /// Find and FindTop descend into Items through this override; null entries are skipped there.
    /// </summary>
    public abstract class Collection<T> : Element where T : Element
    {
        public List<T> Items { get; set; }

        protected Collection() => Items = new List<T>();

        protected override IEnumerable<Element> GetChildren()
        {
            foreach (var e in Items) yield return e;
        }
    }
}
