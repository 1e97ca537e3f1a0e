// Missing piece: schema element FwStealthMode, held by SecuritySetting.FwStealthMode.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwStealthMode : Schema
    {
    }
}
