/*
 * A titled section holding child elements, with its numbering kind, link flag and page-break flag.
 */
using System;

namespace Diag.Document
{
    using Portable.Xaml.Markup;

    [Serializable]
    [ContentProperty("Items")] //needs to be here for serialization and deserialization (if deserialized object is of the correct type)
    public class TableOfContent : Collection<Element>
    {
        public enum TypeOf
        {
            Numbered,
            Preface,
            Appendix,
            None
        }

        public TableOfContent() { }

        public TableOfContent(string title)
        {
            Title = new Text(title);
        }

        /// <summary>
        /// Defaults to Numbered, the first enum value.
        /// </summary>
        public TypeOf Type { get; set; }

        public Text Title { get; set; }

        public bool IsLinkedTo { get; set; }

        public bool SuppressPageBreak { get; set; }

        /// <summary>
        /// Lets a string stand for a section: TableOfContent t = "Results" sets Title to a Text of
        /// "Results" and leaves the flags false.
        /// </summary>
        public static implicit operator TableOfContent(string v)
        {
            return new TableOfContent(v);
        }
    }
}
