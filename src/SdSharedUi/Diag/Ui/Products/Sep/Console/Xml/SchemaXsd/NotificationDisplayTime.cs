// Missing piece: schema element NotificationDisplayTime, held by GuiNotification.NotificationDisplayTime.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class NotificationDisplayTime : Schema
    {
    }
}
