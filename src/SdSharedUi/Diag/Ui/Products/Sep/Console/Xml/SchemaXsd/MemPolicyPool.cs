// Missing piece: schema element MemPolicyPool, held by ObjectPool.MemPolicyPool.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class MemPolicyPool : Schema
    {
    }
}
