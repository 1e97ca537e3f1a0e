// Missing piece: schema enumeration MacScanNotificationFilesToDisplayInNotification, the value type of MacScanNotification.FilesToDisplayInNotification (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum MacScanNotificationFilesToDisplayInNotification
    {
        SHOW_ONLY_INFECTED_FILES,
    }
}
