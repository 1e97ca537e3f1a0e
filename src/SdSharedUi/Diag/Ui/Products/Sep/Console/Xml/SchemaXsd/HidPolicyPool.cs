// Missing piece: schema element HidPolicyPool, held by ObjectPool.HidPolicyPool.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class HidPolicyPool : Schema
    {
    }
}
