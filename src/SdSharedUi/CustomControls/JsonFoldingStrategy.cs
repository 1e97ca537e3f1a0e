/*
 * Computes fold regions for JSON-like text by pairing brackets, for TextEditorFolding to hand to
 * an AvalonEdit FoldingManager. Braces and square brackets share one stack, and a region is made
 * only when its opening and closing characters sit on different lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Folding;

namespace Diag.Ui.CustomControls
{
    public class JsonFoldingStrategy
    {
        public JsonFoldingStrategy()
        {
            OpeningBrace = new char[] { '{', '[' };
            ClosingBrace = new char[] { '}', ']' };
        }

        public char[] OpeningBrace { get; set; }
        public char[] ClosingBrace { get; set; }

        public void UpdateFoldings(FoldingManager manager, TextDocument document)
        {
            int firstErrorOffset;
            IEnumerable<NewFolding> newFoldings = CreateNewFoldings(document, out firstErrorOffset);
            manager.UpdateFoldings(newFoldings, firstErrorOffset);
        }

        public IEnumerable<NewFolding> CreateNewFoldings(TextDocument document, out int firstErrorOffset)
        {
            // No error position is ever reported, so the manager always receives -1.
            firstErrorOffset = -1;
            return CreateNewFoldings(document);
        }

        public IEnumerable<NewFolding> CreateNewFoldings(ITextSource document)
        {
            List<NewFolding> newFoldings = new List<NewFolding>();

            Stack<int> startOffsets = new Stack<int>();
            // Offset just past the latest line break; an opening offset below it means a break
            // lies between the pair.
            int lastNewLineOffset = 0;

            for (int i = 0; i < document.TextLength; i++)
            {
                var c = document.GetCharAt(i);
                if (OpeningBrace.Contains(c))
                {
                    startOffsets.Push(i);
                }
                else if (ClosingBrace.Contains(c) && startOffsets.Count > 0)
                {
                    // Any closing character pops the latest opening one of either kind; a closing
                    // character with nothing open is ignored.
                    int startOffset = startOffsets.Pop();
                    // don't fold if opening and closing brace are on the same line
                    if (startOffset < lastNewLineOffset)
                    {
                        // Example: for {, newline, space, a, newline, } the last break sets
                        // lastNewLineOffset to 5, so the pair at 0 and 5 folds from 0 to 6. For
                        // {a} the offset stays 0 and nothing folds.
                        newFoldings.Add(new NewFolding(startOffset, i + 1));
                    }
                }
                else if (c == '\n' || c == '\r')
                {
                    lastNewLineOffset = i + 1;
                }
            }

            // Inner pairs close first and are added first, so sorting by start puts outer regions
            // ahead, in the order the folding manager expects.
            newFoldings.Sort((a, b) => a.StartOffset.CompareTo(b.StartOffset));
            return newFoldings;
        }
    }
}
