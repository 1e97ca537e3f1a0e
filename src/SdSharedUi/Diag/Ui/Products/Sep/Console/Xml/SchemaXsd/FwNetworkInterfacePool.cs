// Missing piece: schema element FwNetworkInterfacePool, held by ObjectPool.FwNetworkInterfacePool.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwNetworkInterfacePool : Schema
    {
    }
}
