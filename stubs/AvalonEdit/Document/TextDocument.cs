// Stand-in for ICSharpCode.AvalonEdit.Document.TextDocument and ITextSource of the AvalonEdit
// package: the text an editor shows, with its line count and character access.
using System;
using System.Collections.Generic;

namespace ICSharpCode.AvalonEdit.Document
{
    public interface ITextSource
    {
        string Text { get; }

        int TextLength { get; }

        char GetCharAt(int offset);
    }

    public class TextDocument : ITextSource
    {
        private string _text;
        private List<int> _lineStarts;

        public TextDocument() : this(string.Empty)
        {
        }

        public TextDocument(string initialText)
        {
            _text = initialText ?? string.Empty;
        }

        /// <summary>Raised after Text was replaced.</summary>
        public event EventHandler TextChanged;

        public string Text
        {
            get => _text;
            set
            {
                value ??= string.Empty;
                if (value == _text)
                    return;
                _text = value;
                _lineStarts = null;
                TextChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public int TextLength => _text.Length;

        /// <summary>Lines as separated by "\r\n", "\n" or "\r"; an empty document has one line.</summary>
        public int LineCount => LineStarts.Count;

        public char GetCharAt(int offset) => _text[offset];

        /// <summary>Offset of the first character of the 1-based line.</summary>
        internal int GetLineStart(int lineNumber) =>
            LineStarts[Math.Clamp(lineNumber, 1, LineStarts.Count) - 1];

        /// <summary>1-based line that holds the offset.</summary>
        internal int GetLineNumber(int offset)
        {
            var index = LineStarts.BinarySearch(Math.Clamp(offset, 0, _text.Length));
            return index >= 0 ? index + 1 : ~index;
        }

        /// <summary>Text of the 1-based line without its line break.</summary>
        internal string GetLineText(int lineNumber)
        {
            var start = GetLineStart(lineNumber);
            var end = start;
            while (end < _text.Length && _text[end] != '\r' && _text[end] != '\n')
                end++;
            return _text.Substring(start, end - start);
        }

        internal void Replace(int offset, int length, string text)
        {
            Text = _text.Remove(offset, length).Insert(offset, text);
        }

        private List<int> LineStarts
        {
            get
            {
                if (_lineStarts != null)
                    return _lineStarts;

                var starts = new List<int> { 0 };
                for (var i = 0; i < _text.Length; i++)
                {
                    if (_text[i] == '\r' && i + 1 < _text.Length && _text[i + 1] == '\n')
                        i++;
                    if (_text[i] == '\r' || _text[i] == '\n')
                        starts.Add(i + 1);
                }

                return _lineStarts = starts;
            }
        }
    }
}
