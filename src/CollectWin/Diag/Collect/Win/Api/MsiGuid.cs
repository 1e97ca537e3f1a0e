using System;
using System.Text.RegularExpressions;

namespace Diag.Collect.Win.Api
{
	/// <summary>Msi wrapper class for building up a GUID strings useable by the site guys.</summary>
	public class MsiGuid
	{
		private string _short_form;
		private string _full_form;

		/// <summary>Constructor will do its recognition type thing.</summary>
		/// <param name="guid_string">String to recombobulate.</param>
		public MsiGuid(string guid_string)
		{
			guid_string = guid_string.ToUpperInvariant();
			// Input is upper-cased first. Only 32 hex digits or a 38-character braced GUID are
			// accepted, and only the given form is stored.
			if (guid_string.Length == 32 && Regex.IsMatch(guid_string, "^[0-9A-F]{32}$", RegexOptions.Singleline)) m_short_form = guid_string;
			else
			{
				if (guid_string.Length != 38 || !Regex.IsMatch(guid_string, "\\{[0-9A-F]{8}(\\-[0-9A-F]{4}){3}\\-[0-9A-F]{12}\\}", RegexOptions.Singleline)) throw new ArgumentException("Invalid GUID format", "guid_string");
				m_full_form = guid_string;
			}
		}

		/// <summary>This is for messy installs where the full form is fubared,</summary>
		/// <param name="fullForm">The full form.</param>
		/// <param name="shortForm">The short form.</param>
		public MsiGuid(string fullForm, string shortForm)
		{
			// Both values are stored as given, with no check or upper-casing. Each getter derives
			// its form only while its own field is null.
			_full_form = fullForm;
			_short_form = shortForm;
		}

		/// <summary>A string representation are of the object is good enough.</summary>
		/// <returns>The full form of the string if we need to.</returns>
		public override string ToString()
		{
			return m_full_form;
		}

		/// <summary>Turns a full form into short form.</summary>
		public string m_short_form
		{
			get
			{
				if (_short_form == null && _full_form != (string)null)
				{
					char[] charArray = _full_form.ToCharArray();
					Array.Reverse((Array)charArray);
					string str = new string(charArray);
					// Groups one to three are reversed, and each later byte has its two digits
					// swapped. For example, {12345678-ABCD-EF01-2345-6789ABCDEF01} gives
					// 87654321DCBA10FE32547698BADCFE10.
					_short_form = str.Substring(29, 8) + str.Substring(24, 4) + str.Substring(19, 4) + str.Substring(16, 2) + str.Substring(14, 2) + str.Substring(11, 2) + str.Substring(9, 2) + str.Substring(7, 2) + str.Substring(5, 2) + str.Substring(3, 2) + str.Substring(1, 2);
				}
				return _short_form;
			}
			private set
			{
				_short_form = value;
				_full_form = (string)null;
			}
		}

		/// <summary>Turns a short form into a full form.</summary>
		public string m_full_form
		{
			get
			{
				if (_full_form==null && _short_form != (string)null)
				{
					char[] charArray = _short_form.ToCharArray();
					Array.Reverse((Array)charArray);
					string str = new string(charArray);
					// Inverse of the short-form mapping. The result is cached and assumes exactly
					// 32 characters; a shorter value makes Substring throw.
					_full_form = string.Concat(new string[17]
					{
						"{",
						str.Substring(24, 8),
						"-",
						str.Substring(20, 4),
						"-",
						str.Substring(16, 4),
						"-",
						str.Substring(14, 2),
						str.Substring(12, 2),
						"-",
						str.Substring(10, 2),
						str.Substring(8, 2),
						str.Substring(6, 2),
						str.Substring(4, 2),
						str.Substring(2, 2),
						str.Substring(0, 2),
						"}"
					});
				}
				return _full_form;
			}
			private set
			{
				_full_form = value;
				_short_form = (string)null;
			}
		}
	}
}
