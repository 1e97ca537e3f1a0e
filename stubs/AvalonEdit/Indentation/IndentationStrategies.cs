// Stand-in for the indentation strategies of the AvalonEdit package
// (ICSharpCode.AvalonEdit.Indentation and .Indentation.CSharp): when Enter starts a new line,
// the editor asks its strategy to indent that line.
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Indentation
{
    public interface IIndentationStrategy
    {
        /// <summary>Sets the leading white space of the 1-based line.</summary>
        void IndentLine(TextDocument document, int lineNumber);
    }

    /// <summary>Gives a new line the same leading white space as the line above.</summary>
    public class DefaultIndentationStrategy : IIndentationStrategy
    {
        public virtual void IndentLine(TextDocument document, int lineNumber)
        {
            if (lineNumber < 2)
                return;
            SetIndentation(document, lineNumber, LeadingWhiteSpace(document.GetLineText(lineNumber - 1)));
        }

        protected static string LeadingWhiteSpace(string line)
        {
            var i = 0;
            while (i < line.Length && (line[i] == ' ' || line[i] == '\t'))
                i++;
            return line.Substring(0, i);
        }

        protected static void SetIndentation(TextDocument document, int lineNumber, string indentation)
        {
            var current = LeadingWhiteSpace(document.GetLineText(lineNumber));
            if (current != indentation)
                document.Replace(document.GetLineStart(lineNumber), current.Length, indentation);
        }
    }
}

namespace ICSharpCode.AvalonEdit.Indentation.CSharp
{
    /// <summary>
    /// Brace languages: one level deeper after a line ending in '{', one level less for a line
    /// starting with '}'.
    /// </summary>
    public class CSharpIndentationStrategy : DefaultIndentationStrategy
    {
        private readonly TextEditorOptions _options;

        public CSharpIndentationStrategy(TextEditorOptions options)
        {
            _options = options ?? new TextEditorOptions();
        }

        public override void IndentLine(TextDocument document, int lineNumber)
        {
            if (lineNumber < 2)
                return;

            var previous = document.GetLineText(lineNumber - 1);
            var indentation = LeadingWhiteSpace(previous);
            var unit = _options.IndentationString;

            if (previous.TrimEnd().EndsWith("{"))
                indentation += unit;
            if (document.GetLineText(lineNumber).TrimStart().StartsWith("}"))
            {
                if (indentation.EndsWith(unit))
                    indentation = indentation.Substring(0, indentation.Length - unit.Length);
                else if (indentation.Length > 0)
                    indentation = indentation.Substring(0, indentation.Length - 1);
            }

            SetIndentation(document, lineNumber, indentation);
        }
    }
}
