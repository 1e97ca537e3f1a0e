// Missing piece: schema element AvPolicyPool, held by ObjectPool.AvPolicyPool.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class AvPolicyPool : Schema
    {
    }
}
