// Missing piece: schema element PolicyOverridePool, held by ObjectPool.PolicyOverridePool.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class PolicyOverridePool : Schema
    {
    }
}
