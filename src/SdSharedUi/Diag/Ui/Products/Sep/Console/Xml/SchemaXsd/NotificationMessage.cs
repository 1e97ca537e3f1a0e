// Missing piece: schema element NotificationMessage, held by ApFileNotifications.NotificationMessage; ApMailNotifications.NotificationMessage; DownloadAdvisorOptions.NotificationMessage; MacScanNotification.NotificationMessage.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class NotificationMessage : Schema
    {
    }
}
