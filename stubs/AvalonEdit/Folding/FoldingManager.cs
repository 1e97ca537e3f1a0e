// Stand-in for the folding types of the AvalonEdit package (ICSharpCode.AvalonEdit.Folding):
// FoldingManager keeps the fold sections of a TextArea's document, built from NewFolding lists.
// The plain TextBox of the stand-in TextArea always shows the whole text, so IsFolded is the
// section's state only.
using System;
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.Folding
{
    public class NewFolding
    {
        public NewFolding(int start, int end)
        {
            if (end < start)
                throw new ArgumentException("end must be at least start");
            StartOffset = start;
            EndOffset = end;
        }

        public int StartOffset { get; set; }

        public int EndOffset { get; set; }
    }

    public class FoldingSection
    {
        internal FoldingSection(int startOffset, int endOffset)
        {
            StartOffset = startOffset;
            EndOffset = endOffset;
        }

        public int StartOffset { get; }

        public int EndOffset { get; }

        public bool IsFolded { get; set; }
    }

    public class FoldingManager
    {
        private static readonly Dictionary<TextArea, FoldingManager> Installed = new();
        private readonly TextArea _textArea;
        private List<FoldingSection> _foldings = new();

        private FoldingManager(TextArea textArea)
        {
            _textArea = textArea;
        }

        /// <summary>Sections in order of their start offset.</summary>
        public IEnumerable<FoldingSection> AllFoldings => _foldings;

        /// <summary>A text area holds one manager: installing twice is an error.</summary>
        public static FoldingManager Install(TextArea textArea)
        {
            if (textArea == null)
                throw new ArgumentNullException(nameof(textArea));
            if (Installed.ContainsKey(textArea))
                throw new InvalidOperationException("A folding manager is already installed on this text area.");
            var manager = new FoldingManager(textArea);
            Installed.Add(textArea, manager);
            return manager;
        }

        public static void Uninstall(FoldingManager manager)
        {
            if (manager == null)
                throw new ArgumentNullException(nameof(manager));
            Installed.Remove(manager._textArea);
            manager._foldings = new List<FoldingSection>();
        }

        /// <summary>The first section starting at or after the offset, or null.</summary>
        public FoldingSection GetNextFolding(int startOffset) =>
            _foldings.FirstOrDefault(f => f.StartOffset >= startOffset);

        /// <summary>
        /// Replaces the sections with the new ones (sorted by start offset). A section that stays
        /// at the same place keeps its folded state. From firstErrorOffset on (when not -1) the old
        /// sections are kept, since the text there could not be read.
        /// </summary>
        public void UpdateFoldings(IEnumerable<NewFolding> newFoldings, int firstErrorOffset)
        {
            if (newFoldings == null)
                throw new ArgumentNullException(nameof(newFoldings));

            var old = _foldings;
            var updated = new List<FoldingSection>();
            foreach (var newFolding in newFoldings)
            {
                if (firstErrorOffset >= 0 && newFolding.StartOffset >= firstErrorOffset)
                    break;
                var section = new FoldingSection(newFolding.StartOffset, newFolding.EndOffset);
                section.IsFolded = old.Any(f => f.StartOffset == section.StartOffset
                                                && f.EndOffset == section.EndOffset && f.IsFolded);
                updated.Add(section);
            }

            if (firstErrorOffset >= 0)
                updated.AddRange(old.Where(f => f.StartOffset >= firstErrorOffset));

            updated.Sort((a, b) => a.StartOffset.CompareTo(b.StartOffset));
            _foldings = updated;
        }
    }
}
