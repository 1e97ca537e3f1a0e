/*
 * Keeps the folding and indentation of one AvalonEdit editor in line with the highlighting
 * definition chosen in EditorTextVm. Each SyntaxHighlightingChanged call first removes the current
 * folding manager and strategy. It then picks a strategy and indentation by definition name, and
 * installs a new manager on the text area only when there is a strategy. Foldings are computed
 * once, from the editor's current document, at that call. The collapse and expand handlers act on
 * that manager and report themselves unavailable while none is installed.
 */
using System.Windows.Input;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Folding;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Indentation;

// ReSharper disable once CheckNamespace
namespace Diag.Ui.CustomControls;

public class TextEditorFolding
{
    private TextEditor _textEditor;
    private FoldingManager mFoldingManager;
    /// <summary>
    /// Held as object because the three strategy types share no base type here; UpdateFoldings
    /// dispatches on the actual type.
    /// </summary>
    private object mFoldingStrategy;

    public TextEditorFolding(TextEditor textEditor)
    {
        _textEditor = textEditor;
    }

    public void FoldsCollapseAll(object sender, ExecutedRoutedEventArgs e)
    {
        if (mFoldingManager == null)
            return;

        if (mFoldingManager.AllFoldings == null)
            return;

        foreach (FoldingSection fs in mFoldingManager.AllFoldings)
        {
            fs.IsFolded = true;
        }

        // Everything is folded first, then the folding with the lowest start offset is reopened.
        // For JSON that begins with a brace, this keeps the outer object open with its members
        // collapsed.
        var firstFs = mFoldingManager.GetNextFolding(0);

        if (firstFs != null)
            firstFs.IsFolded = false;
    }

    public void FoldsColapseExpandCanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        // The event is marked handled even when the commands are unavailable, so it does not
        // travel further.
        e.CanExecute = false;
        e.Handled = true;

        if (mFoldingManager == null)
            return;

        if (mFoldingManager.AllFoldings == null)
            return;

        e.CanExecute = true;
    }

    public void FoldsExpandAll(object sender, ExecutedRoutedEventArgs e)
    {
        if (mFoldingManager == null)
            return;

        if (mFoldingManager.AllFoldings == null)
            return;

        foreach (FoldingSection fs in mFoldingManager.AllFoldings)
        {
            fs.IsFolded = false;
        }
    }

    public void SyntaxHighlightingChanged(IHighlightingDefinition syntaxHighlighting)
    {
        try
        {
            if (mFoldingManager != null)
            {
                var allFoldings = mFoldingManager.AllFoldings;
                FoldingManager.Uninstall(mFoldingManager);
                mFoldingManager = null;
            }

            mFoldingStrategy = null;
        }
        catch
        {
            // do nothing
        }

        // With no definition the method ends without folding and leaves the indentation strategy
        // as it was.
        if (syntaxHighlighting == null)
            return;

        // Names match HighlightingManager definition names; any other name, HTML for example, gets
        // default indentation and no folding.
        switch (syntaxHighlighting.Name)
        {
            case "XML":
                mFoldingStrategy = new XmlFoldingStrategy();
                _textEditor.TextArea.IndentationStrategy = new DefaultIndentationStrategy();
                break;

            case "C#":
            case "C++":
            case "PHP":
            case "Java":
                _textEditor.TextArea.IndentationStrategy =
                    new ICSharpCode.AvalonEdit.Indentation.CSharp.CSharpIndentationStrategy(_textEditor.Options);
                mFoldingStrategy = new BraceFoldingStrategy();
                break;

            case "Json":
                mFoldingStrategy = new JsonFoldingStrategy();
                _textEditor.TextArea.IndentationStrategy = new DefaultIndentationStrategy();
                break;

            default:
                _textEditor.TextArea.IndentationStrategy = new DefaultIndentationStrategy();
                mFoldingStrategy = null;
                break;
        }

        if (mFoldingStrategy != null)
        {
            if (mFoldingManager == null)
                mFoldingManager = FoldingManager.Install(_textEditor.TextArea);

            UpdateFoldings();
        }
        else
        {
            if (mFoldingManager != null)
            {
                FoldingManager.Uninstall(mFoldingManager);
                mFoldingManager = null;
            }
        }
    }

    private void UpdateFoldings()
    {
        if (mFoldingStrategy is BraceFoldingStrategy)
        {
            ((BraceFoldingStrategy)mFoldingStrategy).UpdateFoldings(mFoldingManager, _textEditor.Document);
        }

        if (mFoldingStrategy is XmlFoldingStrategy)
        {
            ((XmlFoldingStrategy)mFoldingStrategy).UpdateFoldings(mFoldingManager, _textEditor.Document);
        }
        
        if (mFoldingStrategy is JsonFoldingStrategy)
        {
	        ((JsonFoldingStrategy)mFoldingStrategy).UpdateFoldings(mFoldingManager, _textEditor.Document);
        }
    }
}
