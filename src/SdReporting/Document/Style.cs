/*
 * Describes typed, keyed groups of property setters. Find swaps a style for a same-key one from a
 * given stack and records the match in a static dictionary shared by all styles, so later lookups
 * of that key return it without consulting the stack. StyleSetter pairs a property name and value
 * with display and output flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Portable.Xaml.Markup;

namespace Diag.Document
{
	/// <summary>
	/// Styles are alot like style elements in web or styles in Word documents.
	/// </summary>
	[Serializable]
	[ContentProperty("Setters")]
	public class Style
	{
		/// <summary>
		/// Allows derivations of styles based on a specific property values. See BasedOnType.
		/// </summary>
		public BasedOnType BasedOn { get; set; }

		/// <summary>
		/// Style items to add to Style (List)
		/// </summary>
		public List<Style> Items { get; set; }

		/// <summary>
		/// Type of style
		/// </summary>
		private Type _Type;

		/// <summary>
		/// Type of style
		/// </summary>
		[XmlIgnore]
		public Type Type
		{
			// Type is not XML-serialized; it is resolved lazily from TypeName and cached.
			get => _Type ??= Type.GetType(TypeName);
			set
			{
				_Type = value;
				TypeName = _Type.FullName;
			}
		}

		public string TypeName { get; set; }

		/// <summary>
		/// Style Key
		/// </summary>
		public string Key { get; set; }

		/// <summary>
		/// Properties to set on a styles properties (List).
		/// </summary>
		public List<StyleSetter> Setters { get; set; }

		/// <summary>
		/// IEnumerable
		/// </summary>
		public IEnumerable<Style> Styles
		{
			get
			{
				yield return this;
				// Yields the style itself first, then only its direct Items, not their Items.
				foreach (var i in Items) yield return i;
			}
		}

		public Style()
		{
			Items = new List<Style>();
			Setters = new List<StyleSetter>();
		}

		public Style(Type type) : this()
		{
			Type = type;
		}

		public Style(Type type, List<StyleSetter> setters) : this(type)
		{
			Setters = setters;
		}

		public Style(Type type, params StyleSetter[] setters) : this(type)
		{
			foreach (var setter in setters) Setters.Add(setter);
		}

		public Style Find(Stack<Style> styles)
		{
			// Only styles flagged BasedOn Key with a non-empty Key are replaced; all others
			// resolve to themselves.
			if ((BasedOn & BasedOnType.Key) != BasedOnType.Key || string.IsNullOrEmpty(Key))
			{
				return this;
			}

			if (_Styles.TryGetValue(Key, out var o)) return o;
			// Stack enumeration starts from the most recently pushed style, so the topmost match
			// wins.
			o = styles.Where(p => p.Key == Key).Select(p => p).FirstOrDefault();
			// A miss is not cached, so a later call with a different stack can still match.
			if (o is null) return this;
			_Styles[o.Key] = o;
			return o;
		}

		private static readonly Dictionary<string, Style> _Styles = new();

		/// <summary>
		/// BasedOn defines the value to evaluate for derivation from Styles.
		/// </summary>
		[Flags]
		public enum BasedOnType
		{
			Key = 0x0001
		}
	}

	[Serializable]
	public class StyleSetter
	{
		/// <summary>
		/// Key for Param value
		/// </summary>
		public string Property { get; set; }

		/// <summary>
		/// Value for Param key-value pair
		/// </summary>
		public object Value { get; set; }

		/// <summary>
		/// Display flags to limit presentation
		/// </summary>
		public Display Display { get; set; }

		/// <summary>
		/// Output flags to limit presentation
		/// </summary>
		public Output Output { get; set; }

		/// <summary>
		/// ctor
		/// </summary>
		public StyleSetter()
		{
			// Defaults to All, so a setter built without flags covers every display and output.
			Display = Display.All;
			Output = Output.All;

		}
		/// <summary>
		/// ctor
		/// </summary>
		public StyleSetter(string property, object value) : this()
		{
			Property = property;
			Value = value;
		}
	}
}
