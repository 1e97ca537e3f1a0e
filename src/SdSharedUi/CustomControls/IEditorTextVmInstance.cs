/*
 * Exposes the implementer's EditorTextVm through a read-only property.
 */
namespace Diag.Ui.CustomControls
{
    public interface IEditorTextVmInstance
    {
        EditorTextVm EditorTextVm { get; }
    }
}
