// Stand-in for ICSharpCode.AvalonEdit.Editing.Caret of the AvalonEdit package: the 1-based line
// and column of the TextArea's caret; setting Line moves the caret to the start of that line.
using System;
using System.ComponentModel;

namespace ICSharpCode.AvalonEdit.Editing
{
    public class Caret : INotifyPropertyChanged
    {
        private readonly TextArea _textArea;
        private int _line = 1;
        private int _column = 1;

        internal Caret(TextArea textArea)
        {
            _textArea = textArea;
        }

        public event EventHandler PositionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public int Line
        {
            get => _line;
            // This stub moves the caret to the start of the line; AvalonEdit's Caret.Line setter
            // keeps the current column.
            set
            {
                var document = _textArea.Document;
                var line = Math.Clamp(value, 1, document.LineCount);
                if (line == _line)
                    return;
                var offset = document.GetLineStart(line);
                _textArea.CaretIndex = offset;
                var rect = _textArea.GetRectFromCharacterIndex(offset);
                if (!rect.IsEmpty)
                    _textArea.BringIntoView(rect);
                Update();
            }
        }

        public int Column => _column;

        internal void Update()
        {
            var document = _textArea.Document;
            var offset = _textArea.CaretIndex;
            var line = document.GetLineNumber(offset);
            var column = offset - document.GetLineStart(line) + 1;
            if (line == _line && column == _column)
                return;

            var lineChanged = line != _line;
            _line = line;
            _column = column;
            if (lineChanged)
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Line)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Column)));
            PositionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
