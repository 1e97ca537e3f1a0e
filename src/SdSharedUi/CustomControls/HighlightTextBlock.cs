/*
 * Shows a TextBlock whose Text has the first case-insensitive match of HighlightPhrase in bold.
 * Changing HighlightPhrase runs the property-changed callback, which rebuilds Inlines from Text as
 * up to three runs: the text before the match, the match in bold, and the text after it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Diag.Ui.CustomControls
{
    public class HighlightTextBlock : TextBlock
    {
        public string HighlightPhrase
        {
            get { return (string) GetValue(HighlightPhraseProperty); }
            set { SetValue(HighlightPhraseProperty, value); }
        }
        public static readonly DependencyProperty HighlightPhraseProperty =
            DependencyProperty.Register("HighlightPhrase", typeof(string),
                typeof(HighlightTextBlock), new FrameworkPropertyMetadata
                    (String.Empty, FrameworkPropertyMetadataOptions.AffectsRender,
                        UpdateHighlighting));

        /// <summary>
        /// Called when the highlight phrase changes; rebuilds the highlighted text
        /// </summary>
        private static void UpdateHighlighting(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HighlightText(d as HighlightTextBlock);
        }

        /// <summary>
        /// Shows the first occurrence of the highlight phrase in bold
        /// </summary>
        private static void HighlightText(HighlightTextBlock tb)
        {
            var highlightText = tb.HighlightPhrase;
            var text = tb.Text;
            if (String.IsNullOrEmpty(highlightText))
            {
                // Inlines replace the displayed text, so they are cleared and the plain text is
                // added back as a single run.
                tb.Inlines.Clear();
                tb.Inlines.Add(text);
                return;
            }
            // OrdinalIgnoreCase matching: Text "Error log" with phrase "LOG" gives index 6.
            int index = text.IndexOf(highlightText, StringComparison.OrdinalIgnoreCase);
            tb.Inlines.Clear();
            if (index < 0)
            {
                tb.Inlines.Add(text);
                return;
            }
            if (index > 0)
                tb.Inlines.Add(text.Substring(0, index));

            // The bold run takes its characters from Text, not from the phrase, so the original
            // casing is kept ("log", not "LOG").
            tb.Inlines.Add(new Bold(new Run(text.Substring(index, highlightText.Length))));

            // Moves index past the match. For "Error log", 6 + 3 = 9 equals the length, so no
            // trailing run is added.
            index += highlightText.Length;
            if (index < text.Length)
                tb.Inlines.Add(text.Substring(index));
        }
    }
}
