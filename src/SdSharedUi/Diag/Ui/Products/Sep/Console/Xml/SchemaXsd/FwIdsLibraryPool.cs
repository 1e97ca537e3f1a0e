// Missing piece: schema element FwIdsLibraryPool, held by ObjectPool.FwIdsLibraryPool.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwIdsLibraryPool : Schema
    {
    }
}
