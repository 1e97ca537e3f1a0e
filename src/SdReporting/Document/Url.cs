/*
 * A Text element that carries a link target in Uri. The visible text comes from the text argument,
 * and constructors without one leave RawText null.
 */
using System;

namespace Diag.Document {
    [Serializable]
    public sealed class Url : Text {
        public string Uri { get; set; }

        public Url() { }

        public Url(string uri) {
            Uri = uri;
        }

        public Url(string uri, string text) : base(text) {
            Uri = uri;
        }

        public Url(string uri, Style style) : this (uri) {
            Style = style;
        }

        public Url(string uri, string text, Style style) : this(uri, text) {
            Style = style;
        }
    }
}
