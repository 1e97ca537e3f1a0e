// Missing piece: schema element MacAdminDefinedScanPool, held by ObjectPool.MacAdminDefinedScanPool.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class MacAdminDefinedScanPool : Schema
    {
    }
}
