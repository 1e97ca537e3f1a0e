// Stand-in for ICSharpCode.AvalonEdit.TextEditorOptions of the AvalonEdit package: the editor
// settings the indentation strategies read.
namespace ICSharpCode.AvalonEdit
{
    public class TextEditorOptions
    {
        public int IndentationSize { get; set; } = 4;

        public bool ConvertTabsToSpaces { get; set; }

        /// <summary>One level of indentation: a tab, or IndentationSize spaces.</summary>
        public string IndentationString => ConvertTabsToSpaces ? new string(' ', IndentationSize) : "\t";
    }
}
