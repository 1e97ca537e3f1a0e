/*
 * Exposes the implementer's EditorItemVm through a read-only property.
 */
namespace Diag.Ui.CustomControls
{
    public interface IEditorItemVmInstance
    {
        EditorItemVm EditorItemVm { get; }
    }
}
