// Missing piece: schema element OpAppProtectionPolicyPool, held by ObjectPool.OpAppProtectionPolicyPool.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class OpAppProtectionPolicyPool : Schema
    {
    }
}
