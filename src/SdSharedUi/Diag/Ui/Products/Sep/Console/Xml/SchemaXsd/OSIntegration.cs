// Missing piece: schema element OSIntegration, held by SecuritySetting.OSIntegration.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class OSIntegration : Schema
    {
    }
}
