// Missing piece: schema enumeration ForwardedEventEventType, the value type of ForwardedEvent.EventType (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum ForwardedEventEventType
    {
        SCAN_INFECTION,
    }
}
