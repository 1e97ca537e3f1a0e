/*
 * Routed commands for collapsing or expanding every fold, owned by TextEditorFolding, whose
 * handler methods perform them.
 */
using System.Windows.Input;

namespace Diag.Ui.CustomControls;

public static class TextEditCommands
{
    public static readonly RoutedCommand FoldsCollapseAll = new RoutedCommand("CollapseAllFolds", typeof(TextEditorFolding));
    public static readonly RoutedCommand FoldsExpandAll = new RoutedCommand("CollapseAllFolds", typeof(TextEditorFolding));
}
