/*
 * Text is a styled element whose displayed value is resolved lazily. GetValue calls the
 * overridable ProcessRawText once, caches the result as a string under a lock, and returns the
 * cached string on later calls. The base ProcessRawText returns RawText, and subclasses override
 * it to pull values from the database or from variables. A type converter and an implicit operator
 * let plain strings become Text. ToString shows the raw text until a value has been cached.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using System.Globalization;
using Diag.Database;

namespace Diag.Document {
    [Serializable]
    [TypeConverter(typeof(TextConverter))]
    public class Text : TextStyle, IGetValue {
        /// <summary>
        /// Lets TypeDescriptor-based code turn a string into Text; a null value converts to null.
        /// </summary>
        private class TextConverter : TypeConverter {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                return sourceType == typeof(string);
            }

            public override object ConvertFrom(ITypeDescriptorContext context,
                CultureInfo culture, object value)
            {
                if(value == null)
                    return null;

                return new Text(value.ToString());
            }
        }

        public bool IsSpacePreserved { get; set; }
        public string RawText { get; set; }
        public List<object> Params { get; set; }

        private string _finalText;
        /// <summary>
        /// Volatile, so the unlocked read in GetValue sees true only after _finalText has been
        /// assigned.
        /// </summary>
        private volatile bool _isFinalText;

        private readonly object _lock = new object();

        /// Collections for properties, Used only if all props must be copied
        [NonSerialized]
        static Dictionary<string, PropertyInfo> _Pis;
        [NonSerialized]
        static Dictionary<string, PropertyInfo> _TextStylePis;

        public Text() {
            Params = new List<object>();
        }

        public Text(string rawText) :this() {
            RawText = rawText;
        }

        public Text(string rawText, Style style) : this(rawText) {
            Style = style;
        }

        /// <summary>
        /// A non-null textStyle has its style properties copied over the defaults. With null, the
        /// defaults are kept.
        /// </summary>
        public Text(string rawText, TextStyle textStyle) : this(rawText) {
            // 'textStyle' setting is Superior if has value
            if(textStyle != null)
                Set(textStyle);

            // 'Set' by property name
            else {
                if(textStyle == null)
                    return;                     // Nothing to copy from

                if(_TextStylePis == null)
                    SetPropertyInfos();

                if(_Pis == null || _TextStylePis == null)
                    return;                     // Not likely

                foreach(var derivedPi in _Pis) {
                    var textStylePi = _TextStylePis[derivedPi.Key];

                    derivedPi.Value.SetValue(this, textStylePi.GetValue(textStyle));
                }
            }
        }

        public object GetValue(ISdFile sdFile, IDbReader dbReader) {
            // Once a value is cached, callers return it without taking the lock.
            if(_isFinalText)
                return _finalText;

            lock(_lock) {
                // Checked again under the lock, so concurrent first callers run ProcessRawText
                // only once.
                if(_isFinalText)
                    return _finalText;

                try {
                    var result = ProcessRawText(sdFile, dbReader);

                    // A null result is cached as the empty string, so a missing value displays as
                    // nothing rather than as RawText.
                    _finalText = result == null ? string.Empty : result.ToString();
                    _isFinalText = true;

                    return _finalText;

                } catch(Exception ex) {
                    // Failures are logged and the exception message is returned without being
                    // cached, so the next call tries again.
                    LogFile.Current.Write($"Exception: {ex}");
                    return ex.Message;
                }
            }
        }

        protected virtual object ProcessRawText(ISdFile sdFile, IDbReader dbReader) {
            return RawText;
        }

        void SetPropertyInfos() {
            // Maps each public instance TextStyle property name to its PropertyInfo, and records
            // the property of the same name on the runtime type when one exists.
            _Pis = new Dictionary<string, PropertyInfo>();
            _TextStylePis = new Dictionary<string, PropertyInfo>();
            var thisType = GetType();

            var textStylePis = typeof(TextStyle).
                GetProperties(BindingFlags.Public | BindingFlags.Instance);

            foreach(var textStylePi in textStylePis) {
                _TextStylePis[textStylePi.Name] = textStylePi;

                var derivedPi = thisType.GetProperty(textStylePi.Name,
                    BindingFlags.Public | BindingFlags.Instance);

                if(derivedPi != null)
                    _Pis[derivedPi.Name] = derivedPi;
            }
        }

        public static implicit operator Text(string v) {
            return new Text(v);
        }

        public override string ToString() {
            // Before a successful GetValue this returns RawText, which is null for instances built
            // without raw text.
            if(!_isFinalText)
                return RawText;

            return _finalText;
        }
    }
}
