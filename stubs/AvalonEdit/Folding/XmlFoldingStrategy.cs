// Stand-in for ICSharpCode.AvalonEdit.Folding.XmlFoldingStrategy of the AvalonEdit package:
// one fold section per XML element that spans more than one line.
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Folding
{
    public class XmlFoldingStrategy
    {
        public void UpdateFoldings(FoldingManager manager, TextDocument document)
        {
            var newFoldings = CreateNewFoldings(document, out var firstErrorOffset);
            manager.UpdateFoldings(newFoldings, firstErrorOffset);
        }

        /// <summary>
        /// Reads the document as XML; on a syntax error the sections found so far are returned and
        /// firstErrorOffset is where reading stopped (else -1).
        /// </summary>
        public IEnumerable<NewFolding> CreateNewFoldings(TextDocument document, out int firstErrorOffset)
        {
            var foldings = new List<NewFolding>();
            var starts = new Stack<int>();
            firstErrorOffset = -1;

            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            try
            {
                using var reader = XmlReader.Create(new StringReader(document.Text), settings);
                var info = (IXmlLineInfo)reader;
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        // The reader stands on the name, one past '<'.
                        var start = OffsetOf(document, info) - 1;
                        if (reader.IsEmptyElement)
                            AddIfMultiLine(document, foldings, start, EndOfTag(document, start));
                        else
                            starts.Push(start);
                    }
                    else if (reader.NodeType == XmlNodeType.EndElement && starts.Count > 0)
                    {
                        // The reader stands on the name, two past "</".
                        AddIfMultiLine(document, foldings, starts.Pop(), EndOfTag(document, OffsetOf(document, info)));
                    }
                }
            }
            catch (XmlException ex)
            {
                firstErrorOffset = document.GetLineStart(ex.LineNumber) + System.Math.Max(0, ex.LinePosition - 1);
            }

            foldings.Sort((a, b) => a.StartOffset.CompareTo(b.StartOffset));
            return foldings;
        }

        private static int OffsetOf(TextDocument document, IXmlLineInfo info) =>
            document.GetLineStart(info.LineNumber) + info.LinePosition - 1;

        /// <summary>Offset just past the '>' that closes the tag at or after offset.</summary>
        private static int EndOfTag(TextDocument document, int offset)
        {
            var end = document.Text.IndexOf('>', offset);
            return end < 0 ? document.TextLength : end + 1;
        }

        private static void AddIfMultiLine(TextDocument document, List<NewFolding> foldings, int start, int end)
        {
            if (document.GetLineNumber(start) < document.GetLineNumber(end))
                foldings.Add(new NewFolding(start, end));
        }
    }
}
