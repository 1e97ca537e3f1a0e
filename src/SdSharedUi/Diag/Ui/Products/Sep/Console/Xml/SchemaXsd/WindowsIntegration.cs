// Missing piece: schema element WindowsIntegration, held by SecuritySetting.WindowsIntegration.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class WindowsIntegration : Schema
    {
    }
}
