// Missing piece: schema element OpAppProtTemplateLibraryPool, held by ObjectPool.OpAppProtTemplateLibraryPool.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class OpAppProtTemplateLibraryPool : Schema
    {
    }
}
