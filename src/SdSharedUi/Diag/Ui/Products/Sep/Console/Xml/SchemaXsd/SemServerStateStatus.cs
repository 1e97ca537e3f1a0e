// Missing piece: schema enumeration SemServerStateStatus, the value type of SemServerState.Status (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum SemServerStateStatus
    {
    }
}
