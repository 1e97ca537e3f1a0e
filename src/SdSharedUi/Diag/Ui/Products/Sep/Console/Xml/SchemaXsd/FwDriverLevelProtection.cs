// Missing piece: schema element FwDriverLevelProtection, held by SecuritySetting.FwDriverLevelProtection.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwDriverLevelProtection : Schema
    {
    }
}
