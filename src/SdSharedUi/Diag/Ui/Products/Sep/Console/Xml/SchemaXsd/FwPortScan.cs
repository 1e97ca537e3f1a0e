// Missing piece: schema element FwPortScan, held by SecuritySetting.FwPortScan.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwPortScan : Schema
    {
    }
}
