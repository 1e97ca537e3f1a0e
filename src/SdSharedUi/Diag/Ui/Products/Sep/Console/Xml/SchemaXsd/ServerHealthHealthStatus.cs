// Missing piece: schema enumeration ServerHealthHealthStatus, the value type of ServerHealth.HealthStatus (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum ServerHealthHealthStatus
    {
    }
}
