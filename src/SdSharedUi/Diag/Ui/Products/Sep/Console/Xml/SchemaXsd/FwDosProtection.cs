// Missing piece: schema element FwDosProtection, held by SecuritySetting.FwDosProtection.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwDosProtection : Schema
    {
    }
}
