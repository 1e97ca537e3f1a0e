// Missing piece: schema element LinuxAdminDefinedScanPool, held by ObjectPool.LinuxAdminDefinedScanPool.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class LinuxAdminDefinedScanPool : Schema
    {
    }
}
