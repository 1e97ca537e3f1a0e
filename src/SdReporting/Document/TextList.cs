/*
 * An ordered list of Text entries with a bullet or numbering style and spacing before it.
 */
using System;
using System.Collections.ObjectModel;

namespace Diag.Document
{
    [Serializable]
    [Portable.Xaml.Markup.ContentProperty("Items")]
    public sealed class TextList : Collection<Text>
    {
        public enum TextListType
        {
            None,
            Disc,
            Circle,
            Square,
            Box,
            LowerRoman,
            UpperRoman,
            LowerLatin,
            UpperLatin,
            Decimal
        }

        public TextList(params string[] texts)
        {
            // Each string becomes one Text in the given order; new TextList("a", "b") holds two
            // entries.
            foreach (var text in texts)
            {
                Items.Add(new Text(text));
            }
        }

        public TextList(){}
        public float LineSpacingBefore { get; set; }
        /// <summary>
        /// Defaults to None, the first enum value.
        /// </summary>
        public TextListType Type { get; set; }
    }
}
