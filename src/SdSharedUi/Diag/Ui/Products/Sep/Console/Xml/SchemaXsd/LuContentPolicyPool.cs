// Missing piece: schema element LuContentPolicyPool, held by ObjectPool.LuContentPolicyPool.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class LuContentPolicyPool : Schema
    {
    }
}
