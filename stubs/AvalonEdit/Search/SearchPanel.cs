// Stand-in for ICSharpCode.AvalonEdit.Search.SearchPanel of the AvalonEdit package: Ctrl+F on the
// text area opens a small search box above it; Enter or F3 selects the next match (ignoring case,
// wrapping at the end), Shift+Enter / Shift+F3 the previous one, Escape closes the box.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.Search
{
    public class SearchPanel
    {
        private readonly TextArea _textArea;
        private readonly Popup _popup;
        private readonly TextBox _searchBox;

        private SearchPanel(TextArea textArea)
        {
            _textArea = textArea;
            _searchBox = new TextBox { MinWidth = 200, Margin = new Thickness(4) };
            _popup = new Popup
            {
                PlacementTarget = textArea,
                Placement = PlacementMode.Relative,
                StaysOpen = true,
                Child = new Border
                {
                    Background = SystemColors.ControlBrush,
                    BorderBrush = SystemColors.ActiveBorderBrush,
                    BorderThickness = new Thickness(1),
                    Child = _searchBox,
                },
            };

            _searchBox.KeyDown += (s, e) =>
            {
                if (e.Key == Key.Enter || e.Key == Key.F3)
                {
                    FindNext((Keyboard.Modifiers & ModifierKeys.Shift) == 0);
                    e.Handled = true;
                }
                else if (e.Key == Key.Escape)
                {
                    Close();
                    e.Handled = true;
                }
            };

            textArea.CommandBindings.Add(new CommandBinding(ApplicationCommands.Find, (s, e) => Open()));
            textArea.KeyDown += (s, e) =>
            {
                if (e.Key == Key.F3 && !string.IsNullOrEmpty(_searchBox.Text))
                {
                    FindNext((Keyboard.Modifiers & ModifierKeys.Shift) == 0);
                    e.Handled = true;
                }
            };
        }

        public static SearchPanel Install(TextArea textArea)
        {
            if (textArea == null)
                throw new ArgumentNullException(nameof(textArea));
            return new SearchPanel(textArea);
        }

        private void Open()
        {
            if (_textArea.SelectionLength > 0 && !_textArea.SelectedText.Contains('\n'))
                _searchBox.Text = _textArea.SelectedText;
            _popup.HorizontalOffset = Math.Max(0, _textArea.ActualWidth - 220);
            _popup.IsOpen = true;
            _searchBox.SelectAll();
            _searchBox.Focus();
        }

        private void Close()
        {
            _popup.IsOpen = false;
            _textArea.Focus();
        }

        private void FindNext(bool forward)
        {
            var pattern = _searchBox.Text;
            var text = _textArea.Text;
            if (string.IsNullOrEmpty(pattern) || text.Length == 0)
                return;

            int index;
            if (forward)
            {
                var from = Math.Min(_textArea.SelectionStart + _textArea.SelectionLength, text.Length);
                index = text.IndexOf(pattern, from, StringComparison.CurrentCultureIgnoreCase);
                if (index < 0)
                    index = text.IndexOf(pattern, 0, StringComparison.CurrentCultureIgnoreCase);
            }
            else
            {
                var from = _textArea.SelectionStart - 1;
                index = from >= 0 ? text.LastIndexOf(pattern, from, StringComparison.CurrentCultureIgnoreCase) : -1;
                if (index < 0)
                    index = text.LastIndexOf(pattern, StringComparison.CurrentCultureIgnoreCase);
            }

            if (index < 0)
                return;
            _textArea.Select(index, pattern.Length);
            var rect = _textArea.GetRectFromCharacterIndex(index);
            if (!rect.IsEmpty)
                _textArea.BringIntoView(rect);
        }
    }
}
