/*
 * Collects WPF flow-document blocks under a named entry while a paragraph is being filled. Inline
 * elements go into the current paragraph. A block element closes that paragraph: the paragraph and
 * the new block both move into Blocks, and a fresh paragraph that copies the old one's formatting
 * takes its place. Callers then read Blocks and CurrentBlock to place the finished content.
 */
using System.Collections.Generic;
using System.Windows.Documents;

namespace Diag.Ui.Document.FlowDoc
{
    public class BlockStackItem
    {
        public string Name { get; }
        public Block CurrentBlock { get; set; }
        public List<Block> Blocks { get; set; } = new List<Block>();

        public BlockStackItem(string name)
        {
            Name = name;
        }

        public BlockStackItem(string name, Block block)
            : this(name)
        {
            CurrentBlock = block;
        }

        /// <summary>
        /// When CurrentBlock is not a Paragraph, null included, the element is dropped without
        /// effect.
        /// </summary>
        public void Add(TextElement textElement)
        {
            if (CurrentBlock is Paragraph paragraph)
            {
                if (textElement is Inline inline)
                    paragraph.Inlines.Add(inline);
                else if (textElement is Block block)
                {
                    // The paragraph filled so far is queued before the block, so text written
                    // before the block appears above it. Example: inline A, then block B, then
                    // inline C gives Blocks [P(A), B] with CurrentBlock P(C).
                    Blocks.Add(paragraph);
                    Blocks.Add(block);
                    // Only the listed properties are copied to the new paragraph; any other
                    // property, such as TextAlignment or Margin, keeps its default.
                    Paragraph p = new Paragraph
                    {
                        AllowDrop = paragraph.AllowDrop,
                        Background = paragraph.Background,
                        BindingGroup = paragraph.BindingGroup,
                        BorderBrush = paragraph.BorderBrush,
                        BorderThickness = paragraph.BorderThickness,
                        BreakColumnBefore = paragraph.BreakColumnBefore,
                        BreakPageBefore = paragraph.BreakPageBefore,
                        ClearFloaters = paragraph.ClearFloaters,
                        ContextMenu = paragraph.ContextMenu,
                        Cursor = paragraph.Cursor,
                        DataContext = paragraph.DataContext,
                        FontWeight = paragraph.FontWeight,
                        FlowDirection = paragraph.FlowDirection,
                        FontFamily = paragraph.FontFamily,
                        FontSize = paragraph.FontSize,
                        FontStretch = paragraph.FontStretch,
                        FontStyle = paragraph.FontStyle,
                        Foreground = paragraph.Foreground,
                        Name = paragraph.Name
                    };
                    CurrentBlock = p;
                }
            }
        }
    }
}
