// Missing piece: schema element HiHostIntegrityPolicyPool, held by ObjectPool.HiHostIntegrityPolicyPool.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class HiHostIntegrityPolicyPool : Schema
    {
    }
}
