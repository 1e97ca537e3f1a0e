// Missing piece: schema element LicensingSettingPool, held by ObjectPool.LicensingSettingPool.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class LicensingSettingPool : Schema
    {
    }
}
