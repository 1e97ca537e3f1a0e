/*
 * Folds a text document at matching pairs of opening and closing brace characters, which default
 * to curly braces. It scans the text once and keeps a stack of unmatched opening offsets. It emits
 * a folding only when a line break lies between the pair, and returns the foldings sorted by start
 * offset so they can be handed to the folding manager.
 */
using System;
using System.Collections.Generic;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Folding;

namespace Diag.Ui.CustomControls
{
	public class BraceFoldingStrategy
	{
		public char OpeningBrace { get; set; }
		public char ClosingBrace { get; set; }

		public BraceFoldingStrategy()
		{
			OpeningBrace = '{';
			ClosingBrace = '}';
		}

		public void UpdateFoldings(FoldingManager manager, TextDocument document)
		{
			int firstErrorOffset;
			IEnumerable<NewFolding> newFoldings = CreateNewFoldings(document, out firstErrorOffset);
			manager.UpdateFoldings(newFoldings, firstErrorOffset);
		}

		/// <summary>
		/// Create <see cref="NewFolding"/>s for the specified document.
		/// </summary>
		public IEnumerable<NewFolding> CreateNewFoldings(TextDocument document, out int firstErrorOffset)
		{
			// The scan never reports a parse error, so this is always -1.
			firstErrorOffset = -1;
			return CreateNewFoldings(document);
		}

		/// <summary>
		/// Create <see cref="NewFolding"/>s for the specified document.
		/// </summary>
		public IEnumerable<NewFolding> CreateNewFoldings(ITextSource document)
		{
			List<NewFolding> newFoldings = new List<NewFolding>();

			// Each closing brace pops the innermost open one; closing braces with nothing open are
			// ignored, and openings left at the end produce no folding.
			Stack<int> startOffsets = new Stack<int>();
			int lastNewLineOffset = 0;
			char openingBrace = this.OpeningBrace;
			char closingBrace = this.ClosingBrace;
			for (int i = 0; i < document.TextLength; i++)
			{
				char c = document.GetCharAt(i);
				if (c == openingBrace)
				{
					startOffsets.Push(i);
				}
				else if (c == closingBrace && startOffsets.Count > 0)
				{
					int startOffset = startOffsets.Pop();
					// don't fold if opening and closing brace are on the same line
					if (startOffset < lastNewLineOffset)
					{
						newFoldings.Add(new NewFolding(startOffset, i + 1));
					}
				}
				else if (c == '\n' || c == '\r')
				{
					lastNewLineOffset = i + 1;
				}
			}
			// Inner pairs close first and so are added before their enclosing pairs; sorting
			// restores document order.
			newFoldings.Sort((a, b) => a.StartOffset.CompareTo(b.StartOffset));
			return newFoldings;
		}
	}
}
