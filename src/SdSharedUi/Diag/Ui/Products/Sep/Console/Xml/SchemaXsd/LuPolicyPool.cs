// Missing piece: schema element LuPolicyPool, held by ObjectPool.LuPolicyPool.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class LuPolicyPool : Schema
    {
    }
}
