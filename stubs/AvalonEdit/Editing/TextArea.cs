// Stand-in for ICSharpCode.AvalonEdit.Editing.TextArea of the AvalonEdit package: a plain WPF
// TextBox that edits the editor's TextDocument, keeps a Caret (line/column) and lets the
// IndentationStrategy indent each new line.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Indentation;

namespace ICSharpCode.AvalonEdit.Editing
{
    /// <summary>
    /// This stub derives from WPF's TextBox; AvalonEdit's TextArea is not a TextBox, so Text,
    /// CaretIndex and the TextBox events used here do not exist on it.
    /// </summary>
    public class TextArea : TextBox
    {
        private TextDocument _document;
        private bool _updating;

        public TextArea()
        {
            Caret = new Caret(this);
            AcceptsReturn = true;
            AcceptsTab = true;
            BorderThickness = new Thickness(0);
            Padding = new Thickness(0);
            HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
            Document = new TextDocument();

            TextChanged += (s, e) =>
            {
                if (_updating)
                    return;
                _updating = true;
                try
                {
                    _document.Text = Text;
                }
                finally
                {
                    _updating = false;
                }
            };
            SelectionChanged += (s, e) => Caret.Update();
        }

        public Caret Caret { get; }

        public IIndentationStrategy IndentationStrategy { get; set; } = new DefaultIndentationStrategy();

        public TextDocument Document
        {
            get => _document;
            set
            {
                if (_document != null)
                    _document.TextChanged -= DocumentTextChanged;
                // A null Document becomes an empty TextDocument in this stub, while AvalonEdit's
                // TextArea accepts null.
                _document = value ?? new TextDocument();
                _document.TextChanged += DocumentTextChanged;
                DocumentTextChanged(_document, EventArgs.Empty);
                CaretIndex = 0;
            }
        }

        private void DocumentTextChanged(object sender, EventArgs e)
        {
            if (_updating)
                return;
            _updating = true;
            try
            {
                var caret = CaretIndex;
                Text = _document.Text;
                CaretIndex = Math.Min(caret, Text.Length);
            }
            finally
            {
                _updating = false;
            }
            Caret.Update();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Key == Key.Enter && !IsReadOnly && IndentationStrategy != null)
                Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(IndentCaretLine));
        }

        /// <summary>
        /// Runs once the line break is in: indents the new line and keeps the caret after the
        /// indentation.
        /// </summary>
        private void IndentCaretLine()
        {
            var line = Caret.Line;
            var fromEnd = _document.GetLineStart(line) + _document.GetLineText(line).Length - CaretIndex;
            IndentationStrategy.IndentLine(_document, line);
            var lineStart = _document.GetLineStart(line);
            CaretIndex = System.Math.Max(lineStart, lineStart + _document.GetLineText(line).Length - fromEnd);
        }
    }
}
