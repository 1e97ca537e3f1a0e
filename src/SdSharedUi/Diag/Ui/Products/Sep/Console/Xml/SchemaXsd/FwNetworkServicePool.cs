// Missing piece: schema element FwNetworkServicePool, held by ObjectPool.FwNetworkServicePool.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwNetworkServicePool : Schema
    {
    }
}
