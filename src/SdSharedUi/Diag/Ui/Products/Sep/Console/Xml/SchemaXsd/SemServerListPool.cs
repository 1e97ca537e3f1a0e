// Missing piece: schema element SemServerListPool, held by ObjectPool.SemServerListPool.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class SemServerListPool : Schema
    {
    }
}
