// Missing piece: schema element SecurityEventNotification, held by GuiNotification.SecurityEventNotification.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class SecurityEventNotification : Schema
    {
    }
}
