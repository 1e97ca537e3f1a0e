// Missing piece: schema element FwNetworkHostGroupPool, held by ObjectPool.FwNetworkHostGroupPool.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwNetworkHostGroupPool : Schema
    {
    }
}
