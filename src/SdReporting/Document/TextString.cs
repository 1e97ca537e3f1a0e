/*
 * Element wrapping a plain string, with an implicit conversion from string and a TypeConverter
 * that lets string values be converted through TypeDescriptor.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Diag.Document
{
    /// <summary>
    /// Just a simple string without anything fancy
    /// </summary>
    [Serializable, TypeConverter(typeof(TextString.TextStringConverter))]
    public class TextString : Element
    {
        //needed for a File.ReadAllLines so that each lines will be a TextString
        public TextString()
        {
        }

        public TextString(string text)
        {
            Text = text;
        }

        public string Text { get; set; }

        public static implicit operator TextString(string v)
        {
            return new TextString(v);
        }

        public override string ToString()
        {
            // Returns null when Text was never set.
            return Text;
        }

        private class TextStringConverter : TypeConverter
        {
            /// <summary>
            /// Only string sources are accepted; anything else reports false.
            /// </summary>
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                return sourceType == typeof(string);
            }

            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            {
                // A null value gives null; any other value is turned into a string and wrapped in
                // a new Text.
                return value == null ? null : new Text(value.ToString());
            }
        }
    }
}
